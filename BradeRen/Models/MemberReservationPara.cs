/*
 * Request fields for making a reservation: the usual identifiers plus type, property, whom it is
 * for, date, counts, voucher and a guest message.
 */
namespace BradeRen.Models
{
    public class MemberReservationPara
    {
        public string VCharDeviceID { get; set; }
        public string VCharTokenID { get; set; }
        public string VCharUserID { get; set; }
        public string VCharUserCardID { get; set; }
        public string VCharTransType { get; set; }
        public string VCharPropertyCode { get; set; }
        public string VCharReservationFor { get; set; }
        /// <summary>
        /// The date and the counts are strings, so their format is whatever the caller writes.
        /// </summary>
        public string DtFromDate { get; set; }
        public string VCharNoOfDays { get; set; }
        public string VCharNoOfPeople { get; set; }
        public string VCharVoucherNumber { get; set; }
        public string VCharGuestMessage { get; set; }
        
    }
}
