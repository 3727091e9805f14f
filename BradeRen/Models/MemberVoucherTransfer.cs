/*
 * Response and request shapes for a voucher transfer. The request names the card and the voucher
 * number, plus the guest's name and mobile number. The response has no result list, only status,
 * error and paging fields.
 */
namespace BradeRen.Models
{
    public class MemberVoucherTransfer
    {
        public int StatusCode { get; set; }
        public string ErrorMessage { get; set; }
        public bool IsNextPageExists { get; set; }
        public string NextPageLink { get; set; }
    }

    public class MemberVouchertransferPara
    {
        public string VCharDeviceID { get; set; }
        public string VCharTokenID { get; set; }
        public string VCharUserID { get; set; }
        public string VCharUserCardID { get; set; }
        public string VCharVoucherNumber { get; set; }
        public string VCharGuestName { get; set; }
        public string VCharGuestMobileNo { get; set; }
    }
}
