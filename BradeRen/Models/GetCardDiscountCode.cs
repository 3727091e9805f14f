/*
 * Request and reply shapes for fetching the discount code tied to one member card. The Para class
 * names the device, token, user and card. Each ReturnObject entry returns that code together with
 * the card id, the card number and the owner's first and last name.
 */
using System.Collections.Generic;

namespace BradeRen.Models
{
    public class GetCardDiscountCode
    {
        public int StatusCode { get; set; }
        public string ErrorMessage { get; set; }
        public List<GetCardDiscountCodeReturnObject> ReturnObject { get; set; }

        public bool IsNextPageExists { get; set; }
        public string NextPageLink { get; set; }
    }

    public class GetCardDiscountCodeReturnObject
    {
        public string TokenID { get; set; }
        public string UserID { get; set; }
        public string UserCardID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string CardDiscountCode { get; set; }
        public string CardNumber { get; set; }
    }

    public class GetCardDiscountCodePara
    {
        public string VCharDeviceID { get; set; }
        public string VCharTokenID { get; set; }
        public string VCharUserID { get; set; }
        public string VCharUserCardID { get; set; }
    }
}
