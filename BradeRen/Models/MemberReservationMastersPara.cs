/*
 * Request fields for the reservation master lists: the usual device, token, user and card, plus
 * VCharTransType.
 */
namespace BradeRen.Models
{
    public class MemberReservationMastersPara
    {
        public string VCharDeviceID { get; set; }
        public string VCharTokenID { get; set; }
        public string VCharUserID { get; set; }
        public string VCharUserCardID { get; set; }
        public string VCharTransType { get; set; }
    }
}
