/*
 * Request and reply shapes for fetching the HTML content of one menu page. The Para class adds a
 * menu value to the device, token, user and card ids. Each reply entry returns the user's profile
 * fields, with the page markup held as a single string in PageHTMLContent.
 */
using System.Collections.Generic;

namespace BradeRen.Models
{
    public class MemberCardAppMenuHTMLContent
    {
        public int StatusCode { get; set; }
        public string ErrorMessage { get; set; }
        public List<MemberCardAppMenuHTMLContentReturnObject> ReturnObject { get; set; }

        public bool IsNextPageExists { get; set; }
        public string NextPageLink { get; set; }
    }

    public class MemberCardAppMenuHTMLContentReturnObject
    {
        public string TokenID { get; set; }
        public string UserID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string UserPhotoURL { get; set; }
        public string ScreenTitle { get; set; }

        public string PageHTMLContent { get; set; }
    }

    public class MemberCardAppMenuHTMLContentPara
    {
        public string VCharDeviceID { get; set; }
        public string VCharTokenID { get; set; }
        public string VCharUserID { get; set; }
        public string VCharUserCardID { get; set; }
        public string VCharMenuValue { get; set; }
    }
}
