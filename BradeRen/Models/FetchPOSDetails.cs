/*
 * Request and reply shapes for looking up point-of-sale outlet details for one of a user's cards.
 * FetchPOSDetailsPara adds an outlet code to the device, token, user and card ids. Each
 * ReturnObject entry carries the user's profile, their MembershipCard list and the matching
 * outlets.
 */
using System.Collections.Generic;

namespace BradeRen.Models
{
    public class FetchPOSDetails
    {
        public int StatusCode { get; set; }
        public string ErrorMessage { get; set; }
        public List<FetchPOSDetailsReturnObject> ReturnObject { get; set; }

        public bool IsNextPageExists { get; set; }
        public string NextPageLink { get; set; }
    }

    public class FetchPOSDetailsReturnObject
    {
        public string TokenID { get; set; }
        public string UserID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string UserPhotoURL { get; set; }
        public string ScreenTitle { get; set; }

        public List<MembershipCard> MemberCards { get; set; }
        public List<POSDetails> POSDetail { get; set; }
    }

    /// <summary>
    /// An outlet is described only by strings, including its id and its city.
    /// </summary>
    public class POSDetails
    {
        public string OutletID { get; set; }
        public string OutletName { get; set; }
        public string OutletAddress { get; set; }
        public string OutletCity { get; set; }
    }

    public class FetchPOSDetailsPara
    {
        public string VCharDeviceID { get; set; }
        public string VCharTokenID { get; set; }
        public string VCharUserID { get; set; }
        public string VCharUserCardID { get; set; }
        public string VCharOutletCode { get; set; }
    }
}
