/*
 * Holds the mobile number identifier from an OTP send, plus a numeric type and message pair.
 */
namespace BradeRen.Models
{
    public class MemberSendOTPReturnObject
    {
        public string MobileNumberID { get; set; }
    }

    public class ExecuteSendOTPSMS
    {
        public int type { get; set; }
        public string message { get; set; }
    }

}
