/*
 * Shows a member's open and closed surveys and links out to survey details, home, join, call and
 * email actions. The constructor lays out the page and starts an unawaited load that builds a
 * request from stored preferences and the global card ID, calls the API service and fills two list
 * views. Choosing a row clears the selection and pushes a details page with a parameter object
 * built from the same preferences and card ID: closed rows go to SurveyViewPage, open rows to
 * SurveyViewUpdatePage. The home tap clears the global card ID and rebuilds the main page.
 */
using BradeRen.Helpers;
using BradeRen.Models;
using BradeRen.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeRen.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SurveyListPage : ContentPage
    {
        ApiService apiSerivce = new ApiService();
        /// <summary>
        /// Holds the active card from the last successful response; it stays null if the response
        /// carried none.
        /// </summary>
        MembershipCard membershipCard;
        List<MemberSurveyListData> SurveyOpenList;
        List<MemberSurveyListData> SurveyClosedList;
        string FooterOpenURL;


        public SurveyListPage()
        {
            InitializeComponent();
            SetPageUI();

            // UpdateSurveyListData is async void, so the page finishes constructing and shows
            // before the data arrives.
            UpdateSurveyListData(GlobalVar.GlobalUserCardID);
        }

        private void SetPageUI()
        {
            // Only desktop screens wider than 720 are narrowed: the middle column is fixed at 720
            // and the two star columns split the rest, so a 1200-wide screen gets 240 on each
            // side.
            if (Device.Idiom == TargetIdiom.Desktop)
            {
                if (GlobalVar.GlobalDevideScreenWidth > 720)
                {
                    StackLayoutNavigation.WidthRequest = 720;

                    gridColumn0.Width = new GridLength(1, GridUnitType.Star);
                    gridColumn1.Width = new GridLength(720);
                    gridColumn2.Width = new GridLength(1, GridUnitType.Star);
                }

            }
        }

        /// <summary>Call Api to update Survey List Data</summary>
        /// <param name="userCardID">User Card ID</param>
        private async void UpdateSurveyListData(string userCardID)
        {
            // Both catches are needed because an exception escaping an async void method is not
            // returned to any caller; every failure here ends in the same "Connection Failed"
            // message.
            try
            {

                MemberSurveyListPara surveyParameter = new MemberSurveyListPara();
                // Preferences.Get returns the given default for a missing key, so absent values
                // are sent as empty strings rather than null.
                surveyParameter.VCharDeviceID = Preferences.Get("AppUniqueID", "");
                surveyParameter.VCharTokenID = Preferences.Get("TokenID", "");
                surveyParameter.VCharUserID = Preferences.Get("UserID", "");
                surveyParameter.VCharUserCardID = userCardID;

                MemberSurveyList getSurveyList = await apiSerivce.GetSurveyList(surveyParameter);
                // A null response counts as a connection failure, and the early return leaves both
                // lists unchanged.
                if (getSurveyList == null)
                {
                    await this.DisplayAlert("Oops!", "Connection Failed", "Close");
                    return;
                }
                if (getSurveyList.StatusCode != 200)
                {
                    await this.DisplayAlert("Oops!", getSurveyList.ErrorMessage, "Close");
                    return;
                }

                MemberSurveyListReturnObject getSurveyList_ReturnObject = getSurveyList.ReturnObject;

                if (getSurveyList_ReturnObject == null)
                {
                    await this.DisplayAlert("Oops!", "Data Not Found", "Close");
                    return;
                }

                LblNavigationTitle.Text = getSurveyList_ReturnObject.ScreenTitle ?? "";

                membershipCard = getSurveyList_ReturnObject.ActiveMemberCard;
                if (membershipCard != null)
                {
                    // FooterOpenURL changes only when a card is present; otherwise it keeps its
                    // earlier value.
                    FooterOpenURL = membershipCard.PrgRunByImgURL ?? "";
                }

                if (getSurveyList_ReturnObject.SurveyOpenList != null)
                {
                    SurveyOpenList = getSurveyList_ReturnObject.SurveyOpenList;
                    LvOpenSurveyList.ItemsSource = SurveyOpenList;
                    // The height is the row count times RowHeight plus 50, so three rows at a
                    // RowHeight of 60 give 230. An empty list still shows at height 50, and only a
                    // null list is hidden.
                    LvOpenSurveyList.HeightRequest = SurveyOpenList.Count() * LvOpenSurveyList.RowHeight + 50;
                }
                else
                {
                    // A null list hides both its header frame and the list itself.
                    FrmPendingFeedbacks.IsVisible = false;
                    LvOpenSurveyList.IsVisible = false;
                }

                if (getSurveyList_ReturnObject.SurveyClosedList != null)
                {
                    SurveyClosedList = getSurveyList_ReturnObject.SurveyClosedList;
                    LvClosedSurveyList.ItemsSource = SurveyClosedList;
                    LvClosedSurveyList.HeightRequest = SurveyClosedList.Count() * LvClosedSurveyList.RowHeight + 50;
                }
                else
                {
                    FrmClosedFeedbacks.IsVisible = false;
                    LvClosedSurveyList.IsVisible = false;
                }

                // The alert appears only when both lists are null; two empty lists do not raise
                // it.
                if (getSurveyList_ReturnObject.SurveyClosedList == null && getSurveyList_ReturnObject.SurveyOpenList == null)
                {
                    await this.DisplayAlert("Oops!", "Data Not Found", "Close");
                }

            }
            catch (ArgumentNullException)
            {
                ValidationHelper.ShowErrorMsg("Connection Failed");

            }
            catch (Exception)
            {
                ValidationHelper.ShowErrorMsg("Connection Failed");

            }
        }

        private void TapMenuHome_Tapped(object sender, EventArgs e)
        {
            // Clearing the card ID here means later pages start without a selected card.
            GlobalVar.GlobalUserCardID = null;

            var masterPage = new MasterPage();
            // Replacing MainPage drops the whole current navigation stack; the new MasterPage gets
            // a fresh NavigationPage on HomePage as its detail.
            Application.Current.MainPage = masterPage;
            masterPage.Detail = new NavigationPage(new HomePage());
        }

        private void LvClosedSurveyList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e == null || e.SelectedItem == null)
            {
                return;
            }
            var selectedSurvey = e.SelectedItem as MemberSurveyListData;
            // Resetting SelectedItem raises ItemSelected again with a null item, which the guard
            // above ignores, and it lets the same row be chosen again.
            LvClosedSurveyList.SelectedItem = null;

            MemberSurveyDetailsPara surveyDetailsPara = new MemberSurveyDetailsPara();
            surveyDetailsPara.VCharDeviceID = Preferences.Get("AppUniqueID", "");
            surveyDetailsPara.VCharTokenID = Preferences.Get("TokenID", "");
            surveyDetailsPara.VCharUserID = Preferences.Get("UserID", "");
            // The card ID comes from the global value, not from the argument that was passed to
            // the list load.
            surveyDetailsPara.VCharUserCardID = GlobalVar.GlobalUserCardID;
            surveyDetailsPara.VCharMemberSurveyID = selectedSurvey.MemberSurveyID;

            // PushAsync is not awaited, so the handler returns before the navigation finishes.
            Navigation.PushAsync(new SurveyViewPage(surveyDetailsPara));
        }

        private void LvOpenSurveyList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e == null || e.SelectedItem == null)
            {
                return;
            }
            var selectedSurvey = e.SelectedItem as MemberSurveyListData;
            // Open rows follow the same steps as closed rows, but they push the update page
            // instead of the view page.
            LvOpenSurveyList.SelectedItem = null;

            MemberSurveyDetailsPara surveyDetailsPara = new MemberSurveyDetailsPara();
            surveyDetailsPara.VCharDeviceID = Preferences.Get("AppUniqueID", "");
            surveyDetailsPara.VCharTokenID = Preferences.Get("TokenID", "");
            surveyDetailsPara.VCharUserID = Preferences.Get("UserID", "");
            surveyDetailsPara.VCharUserCardID = GlobalVar.GlobalUserCardID;
            surveyDetailsPara.VCharMemberSurveyID = selectedSurvey.MemberSurveyID;

            Navigation.PushAsync(new SurveyViewUpdatePage(surveyDetailsPara));
        }

        private void LblJoinNow_Tapped(object sender, EventArgs e)
        {
            // A null or empty join URL makes the tap do nothing.
            if (!string.IsNullOrEmpty(GlobalVar.GlobalAppJoinNowURL))
            {
                Launcher.OpenAsync(GlobalVar.GlobalAppJoinNowURL);
            }
        }

        private void LblCallNow_Tapped(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(GlobalVar.GlobalAppCallUsNumber))
            {
                // Every dialer failure, whether the number is blank, the feature is unsupported or
                // any other error occurs, shows the same "Call Failed" message.
                try
                {
                    PhoneDialer.Open(GlobalVar.GlobalAppCallUsNumber);
                }
                catch (ArgumentNullException)
                {
                    // Number was null or white space
                    ValidationHelper.ShowErrorMsg("Call Failed");
                }
                catch (FeatureNotSupportedException)
                {
                    // Phone Dialer is not supported on this device.
                    ValidationHelper.ShowErrorMsg("Call Failed");
                }
                catch (Exception)
                {
                    // Other error has occurred.
                    ValidationHelper.ShowErrorMsg("Call Failed");
                }
            }
        }

        private void LblEmailUs_Tapped(object sender, EventArgs e)
        {
            // The email draft is started without being awaited, so any result or error is not
            // handled here.
            ValidationHelper.DraftEmailAsync();
        }
    }
}
