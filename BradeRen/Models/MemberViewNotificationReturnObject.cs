/*
 * Notification screen payload: a title, the member's cards and the list of notifications.
 */
using System.Collections.Generic;

namespace BradeRen.Models
{
    public class MemberViewNotificationReturnObject
    {
        public string ScreenTitle { get; set; }
        public List<MembershipCard> MemberCards { get; set; }
        public List<MemberViewNotificationList> Notifications { get; set; }
    }
}
