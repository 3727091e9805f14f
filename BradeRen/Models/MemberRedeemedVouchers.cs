/*
 * Response shape for a member's redeemed-voucher listing. It is a status envelope whose
 * ReturnObject list carries member profile data, cards, banners and the redemption rows. Every
 * value other than StatusCode, IsNextPageExists and the lists is a plain string, so dates and
 * amounts arrive unparsed.
 */
using System.Collections.Generic;

namespace BradeRen.Models
{
    public class MemberRedeemedVouchers
    {
        public int StatusCode { get; set; }
        public string ErrorMessage { get; set; }
        public List<MemberRedeemedVouchersReturnObject> ReturnObject { get; set; }
        /// <summary>
        /// IsNextPageExists and NextPageLink describe paging, and nothing in these types follows
        /// the link.
        /// </summary>
        public bool IsNextPageExists { get; set; }
        public string NextPageLink { get; set; }
    }

    public class MemberRedeemedVouchersReturnObject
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
        /// Each entry holds voucher fields and redemption fields side by side, all as text.
        /// </summary>
        public List<MemberRedemptionList> Redemptions { get; set; }
    }

    public class MemberRedemptionList
    {
        public string VoucherNumber { get; set; }
        public string VoucherStatus { get; set; }
        public string VoucherExpiry { get; set; }
        public string VoucherImgURL { get; set; }
        public string MaxDiscount { get; set; }
        public string VoucherTypeTag { get; set; }
        public string RedeemedDate { get; set; }
        public string RedemptionNumber { get; set; }
        public string RedemptionStatus { get; set; }
    }
}
