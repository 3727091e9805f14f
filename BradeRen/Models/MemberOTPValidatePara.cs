/*
 * Request fields sent to validate a one-time password entered for a device's mobile number.
 */
namespace BradeRen.Models
{
    public class MemberOTPValidatePara
    {
        public string VCharDeviceID { get; set; }
        public string VCharMobileNumberID { get; set; }
        public string VCharMobileNumber { get; set; }
        public string VCharOTP { get; set; }
    }
}
