/*
 * Request and reply shapes for deleting one notification by its message id. The reply's
 * ReturnObject list uses the MemberViewNotificationReturnObject type rather than a type of its
 * own.
 */
using System.Collections.Generic;

namespace BradeRen.Models
{
    public class MemberDeleteNotification
    {
        public int StatusCode { get; set; }
        public string ErrorMessage { get; set; }
        public List<MemberViewNotificationReturnObject> ReturnObject { get; set; }

        public bool IsNextPageExists { get; set; }
        public string NextPageLink { get; set; }
    }

    public class MemberDeleteNotificationPara
    {
        public string VCharDeviceID { get; set; }
        public string VCharTokenID { get; set; }
        public string VCharUserID { get; set; }
        public string VCharUserCardID { get; set; }
        public string VCharMessageID { get; set; }
    }
}
