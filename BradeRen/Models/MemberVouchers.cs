/*
 * Response shape for a member's voucher list. It is the status envelope, then for each member the
 * profile fields, cards, banners and a list of vouchers. The row type holds the list-level fields
 * that MemberViewVouchersList also carries, without its QR code, terms or neighbouring voucher
 * numbers.
 */
using System.Collections.Generic;

namespace BradeRen.Models
{
    public class MemberVouchers
    {
        public int StatusCode { get; set; }
        public string ErrorMessage { get; set; }
        public List<MemberVouchersReturnObject> ReturnObject { get; set; }
        public bool IsNextPageExists { get; set; }
        public string NextPageLink { get; set; }
    }

    public class MemberVouchersReturnObject
    {
        public string TokenID { get; set; }
        public string UserID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string UserPhotoURL { get; set; }
        public string ScreenTitle { get; set; }
        public List<MembershipCard> MemberCards { get; set; }
        public List<TopBanners> TopBannersList { get; set; }
        public List<MemberVouchersList> Vouchers { get; set; }
    }

    /// <summary>
    /// VoucherValidTill and MaxDiscount are text and must be parsed before any date or number use.
    /// </summary>
    public class MemberVouchersList
    {
        public string VoucherNumber { get; set; }
        public string VoucherValidTill { get; set; }
        public string VoucherStatus { get; set; }
        public string VoucherImgURL { get; set; }
        public string MaxDiscount { get; set; }
        public string VoucherTypeTag { get; set; }
    }
}
