/*
 * Sets up the Xamarin.Forms app at launch. It merges a tablet or phone style dictionary, seeds
 * shared GlobalVar values from the display and from Preferences, and makes sure a generated
 * install ID and contact defaults are stored. It then picks the first page. A user with both a
 * stored TokenID and UserID lands on a MasterPage whose detail is either a notification's detail
 * page or the home page; other users go to ChangeIPPage or LoginPage, depending on the
 * AppInstalled flag. A handler on the platform notification service repeats the same routing on
 * the main thread each time a notification arrives.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BradeRen.Pages;
using Xamarin.Essentials;
using BradeRen.Helpers;
using BradeRen.Styles;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
namespace BradeRen
{
    public partial class App : Application
    {
        /// <summary>
        /// Platform notification service; after startup, its NotificationReceived event is what
        /// drives page changes.
        /// </summary>
        INotification notificationManager;

        public App()
        {
            InitializeComponent();
            // Styles are merged before any page is created below, so those pages can resolve them.
            LoadStyles();

            var displayInfo = DeviceDisplay.MainDisplayInfo;
            // The cast applies to Width only, and the division by Density converts pixels to
            // device-independent units; for example, 1080 px at density 3 gives 360.
            GlobalVar.GlobalDevideScreenWidth = (int)displayInfo.Width / displayInfo.Density;
            GlobalVar.GlobalUserCardID = null;
            GlobalVar.GlobalMemberCardsList = null;
            
            GlobalVar.GlobalUserGeolatitude = "18.516726";
            GlobalVar.GlobalUserGeolongitude = "73.856255";
            
            // A GUID is generated only when none is stored, so the same ID is kept across
            // launches.
            if (String.IsNullOrEmpty(Preferences.Get("AppUniqueID", "")))
            {
                Guid obj = Guid.NewGuid();
                Preferences.Set("AppUniqueID", obj.ToString());
            }

            // When no call-us number is stored, defaults are written and then read back, so either
            // way GlobalVar ends up mirroring Preferences.
            if (!String.IsNullOrEmpty(Preferences.Get("AppCallUsNumber", "")))
            {
                GlobalVar.GlobalAppCallUsNumber = Preferences.Get("AppCallUsNumber", "");
                GlobalVar.GlobalAppEmailID = Preferences.Get("AppEmailID", "");
                GlobalVar.GlobalAppJoinNowURL = Preferences.Get("AppJoinNowURL", "");
            }
            else
            {
                Preferences.Set("AppCallUsNumber", "+910000000000");
                Preferences.Set("AppEmailID", "customercare@rewards.example");
                Preferences.Set("AppJoinNowURL", "http://www.rewards.example");

                GlobalVar.GlobalAppCallUsNumber = Preferences.Get("AppCallUsNumber", "");
                GlobalVar.GlobalAppEmailID = Preferences.Get("AppEmailID", "");
                GlobalVar.GlobalAppJoinNowURL = Preferences.Get("AppJoinNowURL", "");
            }

            notificationManager = DependencyService.Get<INotification>();


            var title = "";
            var message = "";
            var UserCardID = "";
            var MessageID = "";

            // These locals are captured by the handler below and also read by the startup routing;
            // each event overwrites them with its own values.
            UserCardID = GlobalVar.GlobalMessageCardID;
            MessageID = GlobalVar.GlobalMessageID;

            notificationManager.NotificationReceived += (sender, eventArgs) =>
            {
                var evtData = (NotificationEventArgs)eventArgs;

                title = evtData.Title;
                message = evtData.Message;

                UserCardID = evtData.UserCardID;
                MessageID = evtData.MessageID;

                // Replacing MainPage is UI work, so it is marshalled onto the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Without both TokenID and UserID stored, a notification leaves the current
                    // page unchanged.
                    if (!String.IsNullOrEmpty(Preferences.Get("TokenID", "")) && !String.IsNullOrEmpty(Preferences.Get("UserID", "")))
                    {
                        if (!String.IsNullOrEmpty(MessageID))
                        {                                                       
                            if (!String.IsNullOrEmpty(Preferences.Get("TokenID", "")) && !String.IsNullOrEmpty(Preferences.Get("UserID", "")))
                            {
                                // The card ID is set before the detail page is built, so it is in
                                // place when that page runs.
                                GlobalVar.GlobalUserCardID = UserCardID;

                                var masterpage = new MasterPage();
                                Application.Current.MainPage = masterpage;
                                masterpage.Detail = new NavigationPage(new NotificationsDetailPage(MessageID));
                            }
                        }
                        else
                        {
                            var masterpage = new MasterPage();
                            Application.Current.MainPage = masterpage;
                            masterpage.Detail = new NavigationPage(new HomePage());
                        }
                    }
                });
            };

            // Startup routing: with no message ID the user goes home; otherwise the message's
            // detail page opens inside the master page.
            if (!String.IsNullOrEmpty(Preferences.Get("TokenID", "")) && !String.IsNullOrEmpty(Preferences.Get("UserID", "")))
            {                
                if (!String.IsNullOrEmpty(MessageID))
                {
                    if (!String.IsNullOrEmpty(Preferences.Get("TokenID", "")) && !String.IsNullOrEmpty(Preferences.Get("UserID", "")))
                    {
                        GlobalVar.GlobalUserCardID = UserCardID;

                        var masterpage1 = new MasterPage();
                        Application.Current.MainPage = masterpage1;
                        GlobalVar.GlobalUserCardID = UserCardID;
                        masterpage1.Detail = new NavigationPage(new NotificationsDetailPage(MessageID));
                    }
                }
                else
                {
                    var masterpage = new MasterPage();

                    Application.Current.MainPage = masterpage;
                    masterpage.Detail = new NavigationPage(new HomePage());
                }
            }
            else if (Preferences.Get(Constants.AppInstalled, false) == false)
            {
                MainPage = new NavigationPage(new ChangeIPPage());
            }
            else
            {
                MainPage = new NavigationPage(new LoginPage());
            }
        }

        private void LoadStyles()
        {
            // Only the Tablet idiom gets TabletUIStyle; phones and every other idiom fall back to
            // MobileUIStyle.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                dictionary.MergedDictionaries.Add(TabletUIStyle.SharedInstance);
            }
            else
            {
                dictionary.MergedDictionaries.Add(MobileUIStyle.SharedInstance);
            }
        }

        protected override void OnStart()
        {
            // Handle when your app starts
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }
    }
}
