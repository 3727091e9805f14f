/*
 * Holds one voucher offer keyed by VoucherID. Every other member is free text: title, descriptions
 * at three lengths, validity dates, location, timings, refund policy, instructions and
 * restrictions.
 */
namespace BradeRen.Model
{
    public class OffersModel
    {
        public int VoucherID { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string ShortDescription { get; set; }
        public string LongDescription { get; set; }
        public string ValidityDates { get; set; }
        public string UsageLocation { get; set; }
        public string UsageTimings { get; set; }
        public string RefundPolicy { get; set; }
        public string UsageInstruction { get; set; }
        public string UsageRestriction { get; set; }
    }
}
