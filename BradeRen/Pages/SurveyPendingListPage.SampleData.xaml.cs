/*
 * A Xamarin.Forms page that fills its pending-survey list with one hard-coded entry and offers
 * join, call, email and home actions. Each time the page appears, OnAppearing calls OnRefreshing
 * to rebuild the list. The join, call and email handlers first show an alert, then pass control to
 * the platform browser, phone dialer or mail composer through Xamarin.Essentials. The call and
 * email handlers catch any exception and show a failure alert instead.
 */
using BradeRen.Helpers;
using BradeRen.Interfaces;
using BradeRen.Models;
using BradeRen.Services;
using BradeRen.Settings;
using BradeRen.Stores;
using BradeRen.ViewModels.Base;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace BradeRen.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SurveyPendingListPage : ContentPage
    {
        public SurveyPendingListPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            
            base.OnAppearing();
            // The list is rebuilt on every appearance, so it is also refilled when the user
            // returns from another page.
            OnRefreshing();
        }

        private async void LvOpenSurveyList_ItemSelected(object sender, EventArgs e)
        {
        }

        private async void OnRefreshing()
        {
                // Clearing the source first lets the ListView drop its old rows before the new
                // list instance is bound.
                LvOpenSurveyList.ItemsSource = null;
                List<SurveyListData> surveyList = new List<SurveyListData>();
                surveyList.Add(new SurveyListData { Question = "Do you feel the need for more training and support in this area? \r EXPECTATIONS OF BENEFITS AND RISKS OF OTHER ADAPTATION OPTIONS" });

                LvOpenSurveyList.ItemsSource = surveyList;
        }

        private async void LblJoinNow_Tapped(object sender, EventArgs e)
        {
            // The alert is awaited, so the browser opens only after the user dismisses it.
            await App.Current.MainPage.DisplayAlert("Join Now", "To enroll with your institution download B-ACT. Make sure you have your institution's login and PIN before you start the new program.", "OK");
            await Xamarin.Essentials.Browser.OpenAsync("https://docs.example/enrollment-guide", Xamarin.Essentials.BrowserLaunchMode.SystemPreferred);

        }

        private async void LblCallNow_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The two-button DisplayAlert returns true only for "Ok", so choosing "Cancel"
                // skips dialing.
                if (await DisplayAlert("Call Now", "Dr.Jordan Vale \n 555-0100 \n\nDr.Casey Lorne \n 555-0101", "Ok", "Cancel"))
                {
                    await Xamarin.Essentials.PhoneDialer.OpenAsync("5550100");
                }
            }
            catch (Exception ex)
            {
                // Any exception from the dialog or the dialer ends here.
                await DisplayAlert("Oops!", "Call Failed", "Close");
            }
        }

        private async void LblEmailUs_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (await DisplayAlert("Email Us", "Jordan Vale\n jordan.vale@contact.example \n\nCasey Lorne\n casey.lorne@contact.example", "Ok", "Cancel"))
                {
                    var message = new Xamarin.Essentials.EmailMessage
                    {
                        Subject = "",
                        Body = "",
                        To = new List<string> { "info@contact.example" },
                    };
                    await Xamarin.Essentials.Email.ComposeAsync(message);
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Oops!", "Email Failed", "Close");
            }
        }

        private async void TapMenuHome_Tapped(object sender, EventArgs e)
        {
            // The page must have been pushed onto a navigation stack for this pop to return to the
            // previous page.
            await Navigation.PopAsync();
        }
    }
}
