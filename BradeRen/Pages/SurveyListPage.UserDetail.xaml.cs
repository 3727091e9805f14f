/*
 * Loads the signed-in user's survey results from the backend and shows them in two lists, open and
 * closed, with actions for feedback, joining, calling and email. The constructor binds the lists
 * to their collections and starts reading the user detail from the local store. OnAppearing waits
 * for that read before asking the backend, so the lists reload on each appearance.
 * RefreshUserSurvey clears and refills the shared collections and shows or hides the list
 * sections. Selecting a survey in either list opens a FeedBackPage for it.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BradeRen.DataStore;
using BradeRen.Model;
using BradeRen.Model.ExtendedModel;
using BradeRen.Resx;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeRen.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SurveyListPage : ContentPage
    {
        public SurveyListPage()
        {
            InitializeComponent();
            // Binding once to the same collection objects lets the later Clear and Add calls
            // update the lists in place.
            LvOpenSurveyList.ItemsSource = openSurveys;
            LvClosedSurveyList.ItemsSource = closedSurveys;

            // The task is stored rather than awaited, since a constructor can't await; OnAppearing
            // awaits it so userDetailLogin is set before it is read.
            userDetailLoad = GetUserIdFromDB();

            Service = HelperMethod.GetAzureClient();
        }

        UserDetail userDetailLogin;
        Task userDetailLoad;
        private async Task GetUserIdFromDB()
        {
            userDetailLogin = await UserDetailService.GetUserDetail();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Awaiting a task that has already finished returns at once, so later appearances
            // don't read the store again.
            await userDetailLoad;
            // The returned task is discarded, so OnAppearing returns without waiting for the
            // reload, and an empty surveyType is sent.
            _ = RefreshUserSurvey("", userDetailLogin.userId);

        }

        private void LvOpenSurveyList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // A null selection carries no survey, so there is nothing to open.
            if (e.SelectedItem == null)
                return;
            var feedbackResultPage = new FeedBackPage((surveyDetailsResult)e.SelectedItem);
            Navigation.PushAsync(feedbackResultPage);
        }

        private void LvClosedSurveyList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;
            var feedbackResultPage = new FeedBackPage((surveyDetailsResult)e.SelectedItem);
            Navigation.PushAsync(feedbackResultPage);
        }

        public async Task RefreshUserSurvey(string surveyType, string userId)
        {
            try
            {
                // Clearing first means a failed request leaves the lists empty rather than showing
                // the previous results.
                openSurveys.Clear();
                closedSurveys.Clear();
                feedbacks.Clear();

                // Both query values are escaped and null becomes an empty string, so a userId of
                // "a b" is sent as "a%20b".
                var respons = await Service.DefaultService.GetBackendResponseAsync(string.Concat(ServiceUrls.MOBILEAPP_DOMAIN_NAME, "/survey/getsurveyanalyzeresult?userId=", Uri.EscapeDataString(userId ?? ""), "&surveyType=", Uri.EscapeDataString(surveyType ?? "")), "GET", "");
                SurveyAnaliasisResult surveyAnaliasisResult = JsonConvert.DeserializeObject<SurveyAnaliasisResult>(respons);
                // Rows are shown only when first is 0 and data has at least one item; otherwise
                // both sections are hidden.
                if (surveyAnaliasisResult.first == 0 && surveyAnaliasisResult.data.Length > 0)
                {
                    foreach (var item in surveyAnaliasisResult.data)
                    {
                        try
                        {
                            feedbacks.Add(item);
                            // Status 1 marks an open survey, and any other value, such as 0 or 2,
                            // goes to the closed list; every item is also added to feedbacks.
                            if (item.surveyStatus == 1)
                            {
                                openSurveys.Add(item);
                            }
                            else
                            {
                                closedSurveys.Add(item);
                            }
                        }
                        catch (Exception ex)
                        {

                        }
                    }

                    FrmPendingFeedbacks.IsVisible = true;
                    LvOpenSurveyList.IsVisible = true;

                    FrmClosedFeedbacks.IsVisible = true;
                    LvClosedSurveyList.IsVisible = true;
                }
                else
                {
                    FrmPendingFeedbacks.IsVisible = false;
                    LvOpenSurveyList.IsVisible = false;

                    FrmClosedFeedbacks.IsVisible = false;
                    LvClosedSurveyList.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                // A failure in the request, the parsing or the list updates ends here with a
                // single alert.
                await DisplayAlert("Oops!", "Connection Failed", "Close");
            }
        }

        private void LblJoinNow_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new JoinNow());
        }

        private void LblCallNow_Tapped(object sender, EventArgs e)
        {
            try
            {
                // PhoneDialer.Open throws when the device can't place calls, which the catch turns
                // into an alert.
                PhoneDialer.Open("+915550100000");
            }
            catch (Exception ex)
            {
                DisplayAlert("Oops!", "Call Failed", "Close");
            }
        }

        private async void LblEmailUs_Tapped(object sender, EventArgs e)
        {
            try
            {
                var message = new EmailMessage
                {
                    Subject = "",
                    Body = "",
                    To = new System.Collections.Generic.List<string>() { "info@company.example" }
                };
                // ComposeAsync opens the device's mail composer with the recipient filled in, and
                // failures such as missing mail support land in the catch.
                await Email.ComposeAsync(message);
            }
            catch (Exception ex)
            {
                await DisplayAlert("Oops!", "Email Failed", "Close");
            }
        }
    }
}
