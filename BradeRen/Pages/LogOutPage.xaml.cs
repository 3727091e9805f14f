/*
 * A page that logs out as soon as it appears. It posts the device, token and user ids from
 * Preferences, then, whether or not the post succeeds, clears the stored session, the selected
 * card and the card list. Finally it replaces the app's main page with a login page.
 */
using System;
using BradeRen.Helpers;
using BradeRen.Models;
using BradeRen.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeRen.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LogOutPage : ContentPage
    {
        ApiService apiSerivce = new ApiService();

        public LogOutPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false); //This Hides the Navigation Bar
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // An async void call runs fire-and-forget, so OnAppearing returns before the logout
            // finishes.
            LogOutNow();
        }

        //End the session on the server, then on the device
        private async void LogOutNow()
        {
            // Any exception only shows an alert, so the device-side logout below still runs when
            // the server cannot be reached.
            try
            {
                MemberLogOutPara logOutPara = new MemberLogOutPara();
                logOutPara.VCharDeviceID = Preferences.Get("AppUniqueID", "");
                logOutPara.VCharTokenID = Preferences.Get("TokenID", "");
                logOutPara.VCharUserID = Preferences.Get("UserID", "");

                await apiSerivce.PostLogOut(logOutPara);
            }
            catch (ArgumentNullException)
            {
                ValidationHelper.ShowErrorMsg("Connection Failed");
            }
            catch (Exception)
            {
                ValidationHelper.ShowErrorMsg("Connection Failed");
            }

            Preferences.Remove("TokenID");
            Preferences.Remove("UserID");

            GlobalVar.GlobalUserCardID = null;
            GlobalVar.GlobalMemberCardsList = null;

            //Show Login Page and remove backwards login access
            Application.Current.MainPage = new NavigationPage(new LoginPage());
        }
    }
}
