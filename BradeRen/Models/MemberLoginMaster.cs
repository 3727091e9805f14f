/*
 * Request and reply shapes for the data a login screen loads before sign-in. The Para class sends
 * the device id, OS and app code, with no token or user. Each reply entry returns the login
 * images, a bottom image link and a phone number and email address for contact.
 */
using System.Collections.Generic;

namespace BradeRen.Models
{
    public class MemberLoginMaster
    {
        public int StatusCode { get; set; }
        public string ErrorMessage { get; set; }
        public List<MemberLoginMasterReturnObject> ReturnObject { get; set; }

        public bool IsNextPageExists { get; set; }
        public string NextPageLink { get; set; }
    }

    public class MemberLoginMasterReturnObject
    {
        public string LoginTopImgScr { get; set; }
        public string LoginBottomImgScr { get; set; }
        public string LoginBottomImgURL { get; set; }
        public string CallUsNumber { get; set; }
        public string EmailUsAddress { get; set; }
    }

    public class MemberLoginMasterPara
    {
        public string VCharDeviceID { get; set; }
        public string VCharDeviceOS { get; set; }
        public string VCharAppCode { get; set; }
    }
}
