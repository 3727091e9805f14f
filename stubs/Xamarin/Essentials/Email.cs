// Stand-in for Xamarin.Essentials.Email / EmailMessage: opens no mail composer; records
// "email: to a@b, c@d; subject ...; body ..." in DeviceRequests.Log.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// The real class also has BodyFormat, Attachments and a constructor taking subject, body and
    /// recipients.
    /// </summary>
    public class EmailMessage
    {
        public EmailMessage() { }

        public string Subject { get; set; }
        public string Body { get; set; }
        public List<string> To { get; set; } = new List<string>();
        public List<string> Cc { get; set; } = new List<string>();
        public List<string> Bcc { get; set; } = new List<string>();
    }

    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message)
        {
            message = message ?? new EmailMessage();
            var entry = "email: to " + string.Join(", ", message.To ?? new List<string>());
            if (message.Cc != null && message.Cc.Count > 0)
                entry += "; cc " + string.Join(", ", message.Cc);
            if (message.Bcc != null && message.Bcc.Count > 0)
                entry += "; bcc " + string.Join(", ", message.Bcc);
            entry += "; subject " + (message.Subject ?? "") + "; body " + (message.Body ?? "");
            DeviceRequests.Record(entry);
            return Task.CompletedTask;
        }
    }
}
