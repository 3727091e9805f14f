using FFImageLoading;
using System;
using Xamarin.Forms;

namespace BradeRen
{
    /// <summary>
    /// NotificationEvent Args
    /// </summary>
   public class NotificationEventArgs : EventArgs
    {
        /// <summary>
        /// Notification Tile
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Notification meassage
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Stored as given with no checks; null until set.
        /// </summary>
        public string UserCardID { get; set; }

        /// <summary>
        /// Plain settable string like UserCardID, also null by default.
        /// </summary>
        public string MessageID { get; set; }
    }
}
