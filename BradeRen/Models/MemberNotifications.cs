/*
 * Request and reply shapes for listing a member's notifications on a card. Each reply entry
 * carries the user's cards, banners and a list of messages, each with an id, title, date and read
 * flag.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace BradeRen.Models
{
    public class MemberNotifications
    {
        public int StatusCode { get; set; }
        public string ErrorMessage { get; set; }
        public List<MemberNotificationsReturnObject> ReturnObject { get; set; }

        public bool IsNextPageExists { get; set; }
        public string NextPageLink { get; set; }
    }

    public class MemberNotificationsReturnObject
    {
        public string TokenID { get; set; }
        public string UserID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string UserPhotoURL { get; set; }
        public string ScreenTitle { get; set; }

        public List<MembershipCard> MemberCards { get; set; }
        public List<TopBanners> TopBannersList { get; set; }

        public List<MemberNotificationsList> Notifications { get; set; }
    }

    public class MemberNotificationsList
    {
        public string MessageID { get; set; }
        public string MessageTitle { get; set; }
        public string MessageDate { get; set; }
        public string IsMessageRead { get; set; }
        /// <summary>
        /// A read-only property for binding a label's font weight. Only the exact string "False"
        /// gives bold text. "True", "false", an empty string and null all give normal text.
        /// </summary>
        public FontAttributes IsNewMessage
        {
            get
            {
                if (IsMessageRead == "False")
                    return FontAttributes.Bold;
                else
                    return FontAttributes.None;
            }
        }
    }
    
    public class MemberNotificationsPara
    {
        public string VCharDeviceID { get; set; }
        public string VCharTokenID { get; set; }
        public string VCharUserID { get; set; }
        public string VCharUserCardID { get; set; }
    }
}
