/*
 * Response and request shapes for a password change. The request carries the device, token and
 * user ids, the user type, and both the old and new passwords. The result list holds only a
 * TokenID, unlike the forgot-password results, which also carry a UserID.
 */
using System.Collections.Generic;

namespace BradeRen.Models
{
    public class UserPasswordChange
    {
        public int StatusCode { get; set; }
        public string ErrorMessage { get; set; }
        public List<UserPasswordChangeReturnObject> ReturnObject { get; set; }

        public bool IsNextPageExists { get; set; }
        public string NextPageLink { get; set; }
    }

    public class UserPasswordChangeReturnObject
    {
        public string TokenID { get; set; }
    }

    public class UserPasswordChangePara
    {
        public string VCharDeviceID { get; set; }
        public string VCharTokenID { get; set; }
        public string VCharUserID { get; set; }
        public string VCharUserType { get; set; }
        public string VCharOldPassword { get; set; }
        public string VCharNewPassword { get; set; }
    }
}
