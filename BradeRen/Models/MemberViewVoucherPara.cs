/*
 * Request fields for viewing one voucher, chosen by VCharVoucherNumber, for a device, token, user
 * and card.
 */
namespace BradeRen.Models
{
    public class MemberViewVoucherPara
    {
        public string VCharDeviceID { get; set; }
        public string VCharTokenID { get; set; }
        public string VCharUserID { get; set; }
        public string VCharUserCardID { get; set; }
        public string VCharVoucherNumber { get; set; }
    }
}
