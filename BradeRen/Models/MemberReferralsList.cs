/*
 * Response shape for a member's referral list. It is a status envelope whose ReturnObject list
 * holds member profile data, cards, banners and the referrals themselves. Every referral field,
 * including the date, is text.
 */
using System.Collections.Generic;

namespace BradeRen.Models
{
    public class MemberReferralsList
    {
        public int StatusCode { get; set; }
        public string ErrorMessage { get; set; }
        public List<MemberReferralsListReturnObject> ReturnObject { get; set; }
        public bool IsNextPageExists { get; set; }
        public string NextPageLink { get; set; }
    }

    /// <summary>
    /// Per-member payload laid out like the other list responses; only its final list differs.
    /// </summary>
    public class MemberReferralsListReturnObject
    {
        public string TokenID { get; set; }
        public string UserID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string UserPhotoURL { get; set; }
        public string ScreenTitle { get; set; }
        public List<MembershipCard> MemberCards { get; set; }
        public List<TopBanners> TopBannersList { get; set; }
        public List<MemberAllReferralsList> Vouchers { get; set; }
    }

    /// <summary>
    /// One referral: its number, its date, the guest's name and mobile, and its status, all as
    /// strings.
    /// </summary>
    public class MemberAllReferralsList
    {
        public string ReferralNo { get; set; }
        public string ReferralDate { get; set; }
        public string GuestName { get; set; }
        public string GuestMobile { get; set; }
        public string ReferralStatus { get; set; }
    }

}
