using System;

namespace BradeRen
{
    //Push notifications of the platform head; NotificationReceived carries a NotificationEventArgs
    public interface INotification
    {
        /// <summary>
        /// App casts the args to NotificationEventArgs, so any other type throws
        /// InvalidCastException.
        /// </summary>
        event EventHandler NotificationReceived;
    }
}
