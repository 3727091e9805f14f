/*
 * Holds the mobile number identifier that a validation response returns.
 */
namespace BradeRen.Models
{
    public class MemberOTPValidateReturnObject
    {
        public string MobileNumberID { get; set; }
    }
}
