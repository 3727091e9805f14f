/*
 * Response and request shapes for a redemption. The request links a card and a voucher number to
 * an outlet bill and sends every value as a string, including the bill amount and pax, so any
 * number formatting happens before sending. The response carries only status, error and paging
 * fields.
 */
namespace BradeRen.Models
{
    public class RedemptionRequest
    {
        public int StatusCode { get; set; }
        public string ErrorMessage { get; set; }
        public bool IsNextPageExists { get; set; }
        public string NextPageLink { get; set; }
    }

    public class RedemptionRequestPara
    {
        public string VCharDeviceID { get; set; }
        public string VCharTokenID { get; set; }
        public string VCharUserID { get; set; }
        public string VCharUserCardID { get; set; }
        public string VCharVoucherNumber { get; set; }
        public string VCharOutletCode { get; set; }
        public string VCharOutletBillNumber { get; set; }
        public string VCharOutletBillAmount { get; set; }
        public string VCharOutletPax { get; set; }
        public string VCharOutletRemarks { get; set; }
    }
}
