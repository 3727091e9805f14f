/*
 * Gives every UI test class a shared fixture. The constructor resets the app's static state,
 * points preferences at a fresh temp file, takes a free loopback port, starts the LoyaltyApi
 * server there and builds a Screen wired to a HostNotification. Helpers then drive that Screen by
 * text commands. Dispose stops the server and deletes the preferences file. The assembly attribute
 * turns off parallel tests because this static state is shared by every test class.
 */
using System.Net;
using System.Net.Sockets;
using BradeRen.Helpers;
using BradeRen.Host;
using LoyaltyApi;
using Microsoft.AspNetCore.Builder;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BradeRen.Tests
{
    // Each test: a fresh stand-in server on a free 127.0.0.1 port, fresh preferences, and the app driven
    // through the host's Screen as a person would.
    public abstract class AppTest : IDisposable
    {
        protected readonly WebApplication Server;
        protected readonly string Url;
        protected readonly HostNotification Push = new HostNotification();
        protected readonly Screen Screen;
        /// <summary>
        /// A GUID makes the path unique per instance, so no test reads preferences left behind by
        /// an earlier one; Dispose deletes the file.
        /// </summary>
        readonly string prefs = Path.Combine(Path.GetTempPath(), "braderen-test-" + Guid.NewGuid().ToString("N") + ".json");

        protected AppTest()
        {
            // Must run before anything reads preferences, so the app stores them in this test's
            // own file.
            Environment.SetEnvironmentVariable(Preferences.PathVariable, prefs);
            UiThread.Reset();
            Dialogs.Clear();
            DependencyService.Reset();
            MessagingCenter.ClearSubscribers();
            DeviceRequests.Clear();
            GlobalVar.GlobalCheckOpenSurvey = GlobalVar.GlobalCheckAppUpdate = false; // once per run of the app
            GlobalVar.GlobalMessageID = null;
            // Port 0 lets the OS pick a free port; the listener is stopped straight away so the
            // server can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Server = LoyaltyApi.Server.Start(Url);
            // Registered before the Screen is built so the app resolves the same HostNotification
            // object that tests push messages through.
            DependencyService.RegisterSingleton<INotification>(Push);
            Screen = new Screen(Push);
        }

        protected static Store Store => Store.Current;

        protected Page Page => Screen.Page;

        protected T Get<T>(string name) where T : class => (T)Screen.Find(name);

        protected string Alert => Dialogs.Current?.Message;

        // The app as installed: the server address was entered on an earlier start.
        protected void StartInstalled()
        {
            Preferences.Set(Constants.AppInstalled, true);
            Constants.BaseIPURL = Url + "/";
            Screen.Start();
        }

        protected void LogIn(string mobile = "9876543210", string password = "Pass1234")
        {
            StartInstalled();
            Screen.Execute("type EntMobile " + mobile);
            Screen.Execute("type EntPassword " + password);
            Screen.Execute("tap BtnLogin");
            // Login may raise a feedback dialog; answering Later closes it so tests see the page
            // behind it.
            if (Dialogs.Current?.Title == "Share Your Feedback!")
                Screen.Execute("answer Later");
        }

        protected void Do(params string[] commands)
        {
            foreach (var c in commands)
                Screen.Execute(c);
        }

        public void Dispose()
        {
            // Blocks until the server has stopped, so the next test's server starts on its own
            // port with nothing left running.
            Server.StopAsync().GetAwaiter().GetResult();
            File.Delete(prefs);
        }
    }
}
