/*
 * Asks for the server address on first run. It stores that address with a trailing slash, marks
 * the app as installed so later launches go straight to login, and then opens the login page.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeRen.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangeIPPage : ContentPage
    {
        public ChangeIPPage()
        {
            InitializeComponent();
            
        }

       

        private async void SaveTheIp_Tapped(object sender, EventArgs e)
        {
            // Cancel returns null. The check below treats null and empty input the same, so the
            // page stays open with nothing saved.
            var IpConstant = await DisplayPromptAsync("Attention", "Please enter server url");
            if (!string.IsNullOrEmpty(IpConstant))
            {
                // The slash is appended unconditionally: input "abc" becomes "abc/".
                Constants.BaseIPURL = IpConstant + "/";
                Preferences.Set(Constants.AppInstalled, true);
                Application.Current.MainPage = new NavigationPage(new LoginPage());
            }
        }
    }
}
