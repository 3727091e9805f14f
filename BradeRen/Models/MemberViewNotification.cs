/*
 * Response for viewing one notification. It has a status envelope plus the message row type, which
 * carries the message's id, title, date, read flag and text, and the PreviousMessageID and
 * NextMessageID values.
 */
using System.Collections.Generic;

namespace BradeRen.Models
{
    public class MemberViewNotification
    {
        public int StatusCode { get; set; }
        public string ErrorMessage { get; set; }
        public List<MemberViewNotificationReturnObject> ReturnObject { get; set; }
        public bool IsNextPageExists { get; set; }
        public string NextPageLink { get; set; }
    }

    public class MemberViewNotificationList
    {
        public string MessageID { get; set; }
        public string MessageTitle { get; set; }
        public string MessageDate { get; set; }
        /// <summary>
        /// IsMessageRead is a string, not a bool, so a test must compare its text.
        /// </summary>
        public string IsMessageRead { get; set; }
        public string MessageText { get; set; }
        public string PreviousMessageID { get; set; }
        public string NextMessageID { get; set; }
    }
}
