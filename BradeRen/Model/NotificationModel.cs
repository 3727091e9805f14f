/*
 * Holds one notification's ID, message text and read flag, with its date both as display text and
 * as a DateTime.
 */
using System;

namespace BradeRen.Model
{
    public class NotificationModel
    {
        public int NotificationID { get; set; }
        public string NotificationMessage { get; set; }
        public string MessageDate { get; set; }
        public DateTime MesageDateTime { get; set; }
        public bool HasBeenRead { get; set; }
    }
}
