/*
 * On start, the app reads a stored flag to choose the first screen: if the flag was never set, the
 * server-address page is shown, otherwise the login page. Either page is wrapped in a
 * NavigationPage.
 */
using BradeRen.Pages;
using BradeRen.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeRen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
            // The default of false means a fresh install, or cleared preferences, leads to
            // ChangeIPPage, which sets this flag.
            var appInstalled = Preferences.Get(Constants.AppInstalled, false);

            if (appInstalled == false)
            {
                MainPage = new NavigationPage(new ChangeIPPage());
            }
            else
            {
                MainPage = new NavigationPage(new LoginPage());
            }
            
            
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
