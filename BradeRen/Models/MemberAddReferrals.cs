/*
 * Request and reply shapes for referring a guest. MemberAddReferralsPara carries the guest's name
 * and two mobile number fields along with the session and card ids. Each reply entry returns the
 * user's cards, banners and a list of referral records, each with a number, date, guest details
 * and status.
 */
using System.Collections.Generic;

namespace BradeRen.Models
{
    public class MemberAddReferrals
    {
        public int StatusCode { get; set; }
        public string ErrorMessage { get; set; }
        public List<MemberAddReferralsReturnObject> ReturnObject { get; set; }

        public bool IsNextPageExists { get; set; }
        public string NextPageLink { get; set; }
    }

    public class MemberAddReferralsReturnObject
    {
        public string TokenID { get; set; }
        public string UserID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string UserPhotoURL { get; set; }
        public string ScreenTitle { get; set; }

        public List<MembershipCard> MemberCards { get; set; }
        public List<TopBanners> TopBannersList { get; set; }

        /// <summary>
        /// Despite the name Vouchers, its elements are MemberAddReferralsList referral records, so
        /// code that reads this property gets referrals.
        /// </summary>
        public List<MemberAddReferralsList> Vouchers { get; set; }
    }

    public class MemberAddReferralsList
    {
        public string ReferralNo { get; set; }
        public string ReferralDate { get; set; }
        public string GuestName { get; set; }
        public string GuestMobile { get; set; }
        public string ReferralStatus { get; set; }
    }

    public class MemberAddReferralsPara
    {
        public string VCharDeviceID { get; set; }
        public string VCharTokenID { get; set; }
        public string VCharUserID { get; set; }
        public string VCharUserCardID { get; set; }

        public string VCharGuestName { get; set; }
        public string VCharGuestMobileNo { get; set; }
        public string VCharGuestMobileNo2 { get; set; }
    }
}
