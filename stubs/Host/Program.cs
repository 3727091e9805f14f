// Stand-in for the Android/iOS head, which cannot be built here: registers the platform services the app
// asks DependencyService for, creates App, then loops: print the screen, read one command, apply it, pump
// the UI thread. Arguments `<cardId> <messageId>`: started by tapping that push message. Commands (from a
// person or a piped script):
//   tap <name|text|list/row/k>   type <name> <text>   pick <list|picker> <row|yyyy-mm-dd>   answer <button|text>
//   back   menu   push <cardId> <messageId> <title>   quit
using System;
using Xamarin.Forms;

namespace BradeRen.Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var notifications = new HostNotification();
            DependencyService.RegisterSingleton<INotification>(notifications);
            var screen = new Screen(notifications);
            screen.Start(args);
            while (true)
            {
                Console.Write(screen.Render());
                Console.Write("> ");
                var line = Console.ReadLine();
                if (line == null || line.Trim() == "quit")
                    break;
                if (!Console.IsInputRedirected)
                    Console.WriteLine();
                else
                    Console.WriteLine(line);
                try
                {
                    screen.Execute(line);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("! " + ex.Message);
                }
            }
        }
    }

    // The platform's push service: `push` raises NotificationReceived as a push message would.
    public class HostNotification : INotification
    {
        public event EventHandler NotificationReceived;

        public void Receive(string userCardID, string messageID, string title) =>
            NotificationReceived?.Invoke(this, new NotificationEventArgs { UserCardID = userCardID, MessageID = messageID, Title = title, Message = title });
    }
}
