/*
 * Response shape for viewing one redemption. It is the status envelope, then for each member the
 * profile fields and cards plus a voucher list and a redemption list. Voucher rows describe the
 * voucher, with its terms as HTML, and redemption rows record the request, outlet, bill and guest
 * details. Every row field is text.
 */
using System.Collections.Generic;

namespace BradeRen.Models
{
    public class MemberViewRedemption
    {
        public int StatusCode { get; set; }
        public string ErrorMessage { get; set; }
        public List<MemberViewRedemptionReturnObject> ReturnObject { get; set; }
        public bool IsNextPageExists { get; set; }
        public string NextPageLink { get; set; }
    }

    /// <summary>
    /// This payload has no TopBannersList, unlike the voucher and transaction payloads.
    /// </summary>
    public class MemberViewRedemptionReturnObject
    {
        public string TokenID { get; set; }
        public string UserID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string UserPhotoURL { get; set; }
        public string ScreenTitle { get; set; }
        public List<MembershipCard> MemberCards { get; set; }
        public List<MemberViewVoucherList> Voucher { get; set; }
        public List<MemberViewRedemptionList> Redemption { get; set; }
    }

    public class MemberViewVoucherList
    {
        public string VoucherNumber { get; set; }
        public string VoucherName { get; set; }
        public string VoucherExpiry { get; set; }
        public string VoucherImgURL { get; set; }
        public string MaxDiscount { get; set; }
        /// <summary>
        /// VoucherTChtml here and TransactionHTML below hold markup strings that are neither
        /// escaped nor parsed in these types.
        /// </summary>
        public string VoucherTChtml { get; set; }
        public string VoucherTypeTag { get; set; }
    }

    public class MemberViewRedemptionList
    {
        public string RedemptionNumber { get; set; }
        public string RedemptionStatus { get; set; }
        public string RequestDateTime { get; set; }
        /// <summary>
        /// RedemptionOTP arrives in the response as plain text.
        /// </summary>
        public string RedemptionOTP { get; set; }
        public string OutletCode { get; set; }
        public string OutletName { get; set; }
        public string OutletAddress { get; set; }
        public string OutletCity { get; set; }
        public string OutletBillNumber { get; set; }
        public string OutletBillAmount { get; set; }
        public string OutletBillDiscount { get; set; }
        public string OutletPax { get; set; }
        public string OutletRemarks { get; set; }
        public string TransactionHTML { get; set; }
        /// <summary>
        /// VoucherTransferNo, GuestName and GuestMobileNo sit beside the outlet fields in the same
        /// row.
        /// </summary>
        public string VoucherTransferNo { get; set; }
        public string GuestName { get; set; }
        public string GuestMobileNo { get; set; }
    }
}
