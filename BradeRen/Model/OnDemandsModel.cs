/*
 * Describes one on-demand voucher: its ID, title, financial impact text, usage location and
 * hotel-booking flag.
 */
namespace BradeRen.Model
{
    public class OnDemandsModel
    {
        public int VoucherID { get; set; }
        public string Title { get; set; }
        public string FinancialImpact { get; set; }
        public string UsageLocation { get; set; }
        public bool BookAHotel { get; set; }
    }
}
