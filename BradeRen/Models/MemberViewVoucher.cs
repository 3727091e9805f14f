/*
 * Response for viewing one voucher: a status envelope plus the voucher row type. The row carries
 * the list-level voucher fields, plus VoucherOPT, a QR code, terms as HTML, a transfer flag, and
 * the previous and next voucher numbers.
 */
using System.Collections.Generic;

namespace BradeRen.Models
{
    public class MemberViewVoucher
    {
        public int StatusCode { get; set; }
        public string ErrorMessage { get; set; }
        public List<MemberViewVoucherReturnObject> ReturnObject { get; set; }
        public bool IsNextPageExists { get; set; }
        public string NextPageLink { get; set; }
    }

    public class MemberViewVouchersList
    {
        public string VoucherNumber { get; set; }
        public string VoucherValidTill { get; set; }
        public string VoucherStatus { get; set; }
        public string VoucherOPT { get; set; }
        public string VoucherImgURL { get; set; }
        public string MaxDiscount { get; set; }
        public string VoucherTypeTag { get; set; }
        public string VoucherQRCode { get; set; }
        public string VoucherTChtml { get; set; }
        /// <summary>
        /// Istransferable is a string, so callers compare its text rather than test a bool.
        /// </summary>
        public string  Istransferable{ get; set; }
        public string PreviousVoucherNumber { get; set; }
        public string NextVoucherNumber { get; set; }
    }

}
