/*
 * Request and reply shapes for the member home page. MemberHomePageDataPara sends the session ids,
 * location, app code and push token. Each reply entry returns the user's profile and contact
 * details, message and survey counts, a welcome note link, the card list, version info and offers.
 * AppVersion and HomePageOffersList are declared here and are also used by the login reply, and
 * HomePageOffersList is used by the add-card reply as well.
 */
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BradeRen.Models
{
    public class MemberHomePageData
    {
        public int StatusCode { get; set; }
        public string ErrorMessage { get; set; }
        public List<MemberHomePageDataReturnObject> ReturnObject { get; set; }

        public bool IsNextPageExists { get; set; }
        public string NextPageLink { get; set; }
    }

    public class MemberHomePageDataReturnObject
    {
        public string TokenID { get; set; }
        public string UserID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string UserPhotoURL { get; set; }
        public string ScreenTitle { get; set; }
        public string TotalNewMessages { get; set; }
        public string TotalOpenSurveys { get; set; }
        public string UserEmail { get; set; }
        public string UserMobileNumber { get; set; }
        public string WelcomeNoteURL { get; set; }

        public List<MemberCards> MemberCards { get; set; }
        /// <summary>
        /// A list, even though it describes app version settings. Every field in AppVersion is a
        /// string, so the caller must compare flags such as AndroidForceUpdate as text.
        /// </summary>
        public List<AppVersion> AppVersion { get; set; }
        public List<HomePageOffersList> OffersList { get; set; }
    }

    public class AppVersion
    {
        public string AndroidVersion { get; set; }
        public string AndroidForceUpdate { get; set; }
        public string AndroidShowUpdatePopup { get; set; }
        public string iOSVersion { get; set; }
        public string iOSForceUpdate { get; set; }
        public string iOSShowUpdatePopup { get; set; }
        public string VersionUpdateMessage { get; set; }
        public string CallUsNumber { get; set; }
        public string EmailUsAddress { get; set; }
        public string LoginBottomImgScr { get; set; }
        public string LoginBottomImgURL { get; set; }
        public string LoginTopImgScr { get; set; }

        public string AndroidAppURL { get; set; }
        public string iOSAppURL { get; set; }
    }

    /// <summary>
    /// One offer tile. MobileUserCardID links the offer to a card, and PromoEndDate stays a string
    /// that is not parsed here.
    /// </summary>
    public class HomePageOffersList
    {
        public string PromotionID { get; set; }
        public string PromotionTitle { get; set; }
        public string ThumbImgURL { get; set; }
        public string PromoEndDate { get; set; }
        public string EventVenue { get; set; }
        public string MobileUserCardID { get; set; }
    }

    public class MemberHomePageDataPara
    {
        public string VCharDeviceID { get; set; }
        public string VCharTokenID { get; set; }
        public string VCharUserID { get; set; }
        /// <summary>
        /// Latitude and longitude are sent as strings, so the caller chooses the number format when
        /// filling them in.
        /// </summary>
        public string VChargeolatitude { get; set; }
        public string VChargeolongitude { get; set; }
        public string VCharAppCode { get; set; }
        public string VCharFirebaseTokenID { get; set; }
    }
}
