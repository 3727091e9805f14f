/*
 * Device and mobile number to which a one-time password is sent.
 */
namespace BradeRen.Models
{
    public class MemberSendOTPPara
    {
        public string VCharDeviceID { get; set; }
        public string VCharMobileNumber { get; set; }
    }
}
