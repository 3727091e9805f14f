/*
 * Request and reply shapes for logging a member out. The request names the device, token and user,
 * and the reply holds only a status, an error message and paging fields.
 */
namespace BradeRen.Models
{
    public class MemberLogOut
    {
        public int StatusCode { get; set; }
        public string ErrorMessage { get; set; }
        public bool IsNextPageExists { get; set; }
        public string NextPageLink { get; set; }
    }

    public class MemberLogOutPara
    {
        public string VCharDeviceID { get; set; }
        public string VCharTokenID { get; set; }
        public string VCharUserID { get; set; }
    }
}
