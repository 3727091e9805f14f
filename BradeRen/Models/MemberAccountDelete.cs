/*
 * Request and reply shapes for deleting a member account. The reply holds only a status, an error
 * message and paging fields, with no ReturnObject payload.
 */
namespace BradeRen.Models
{
    public class MemberAccountDelete
    {
        public int StatusCode { get; set; }
        public string ErrorMessage { get; set; }
        public bool IsNextPageExists { get; set; }
        public string NextPageLink { get; set; }
    }

    public class MemberAccountDeletePara
    {
        public string VCharDeviceID { get; set; }
        public string VCharTokenID { get; set; }
        public string VCharUserID { get; set; }
    }
    
}
