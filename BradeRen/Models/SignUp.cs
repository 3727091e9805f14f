/*
 * Response and request shapes for sign-up. The request sends the member's name, user type, contact
 * details and password together with device details (device id, MAC address, model name, OS), a
 * Firebase token and an app code, all as strings. The response returns a list of TokenID/UserID
 * results along with the status code, error message and paging fields.
 */
using System.Collections.Generic;

namespace BradeRen.Models
{
    public class SignUp
    {
        public int StatusCode { get; set; }
        public string ErrorMessage { get; set; }
        public List<SignUpReturnObject> ReturnObject { get; set; }

        public bool IsNextPageExists { get; set; }
        public string NextPageLink { get; set; }
    }

    public class SignUpReturnObject
    {
        public string TokenID { get; set; }
        public string UserID { get; set; }
    }

    public class SignUpPara
    {
        public string VCharFirstname { get; set; }
        public string VCharLastname { get; set; }
        public string VCharUserType { get; set; }
        public string VCharMobile { get; set; }
        public string VCharEmail { get; set; }
        public string VCharPassword { get; set; }
        public string VCharDeviceID { get; set; }
        public string VCharMacAddress { get; set; }
        public string VCharDeviceModelName { get; set; }
        public string VCharDeviceOS { get; set; }
        public string VCharFirebaseTokenID { get; set; }
        public string VCharAppCode { get; set; }
    }
}
