/*
 * Identifies the device, token, user and card when requesting a member's transactions.
 */
namespace BradeRen.Models
{
    public class MemberTransactionsPara
    {
        public string VCharDeviceID { get; set; }
        public string VCharTokenID { get; set; }
        public string VCharUserID { get; set; }
        public string VCharUserCardID { get; set; }
    }
}
