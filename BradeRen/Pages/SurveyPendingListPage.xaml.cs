/*
 * Loads the current card's open surveys from the API and shows them in a list that opens a
 * survey's detail page when a row is tapped. The constructor lays out the page and then starts the
 * load without waiting, so the list fills in later. The load builds its request from stored
 * preferences plus a card ID, checks the reply in stages, and stops at the first stage that fails.
 * The footer handlers open the join link, dial the call-us number or draft an email, and the home
 * tap swaps the whole app root back to the home page.
 */
using BradeRen.Models;
using BradeRen.Helpers;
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
    public partial class SurveyPendingListPage : ContentPage
    {
        ApiService apiSerivce = new ApiService();
        MembershipCard membershipCard;
        List<MemberSurveyListData> SurveyOpenList;
        /// <summary>
        /// Set to the active card's PrgRunByImgURL during the load, or to an empty string when that
        /// URL is null; stays null when no active card comes back.
        /// </summary>
        string FooterOpenURL;
        public SurveyPendingListPage()
        {
            InitializeComponent();
            SetPageUI();

            // The async void call returns at its first await, so the constructor finishes before
            // any survey data arrives.
            UpdateSurveyListData(GlobalVar.GlobalUserCardID);
        }

        private void SetPageUI()
        {
            // Applies only to tablets wider than 720 units; the two star columns split the
            // leftover width equally around a fixed 720 middle column, e.g. a 1024-wide screen
            // gives 152 to each side.
            if (Device.Idiom == TargetIdiom.Tablet && GlobalVar.GlobalDevideScreenWidth > 720)
            {
                StackLayoutNavigation.WidthRequest = 720;

                gridColumn0.Width = new GridLength(1, GridUnitType.Star);
                gridColumn1.Width = new GridLength(720);
                gridColumn2.Width = new GridLength(1, GridUnitType.Star);
            }

        }

        /// <summary>
        /// Checks the reply in order: a null reply shows "Connection Failed", a non-200 status
        /// shows the server's ErrorMessage, and a null ReturnObject shows "Data Not Found"; any
        /// thrown exception ends in the same helper error message.
        /// </summary>
        private async void UpdateSurveyListData(string userCardID)
        {
            try
            {
                MemberSurveyListPara requestData = new MemberSurveyListPara();
                // Missing preferences are sent as empty strings instead of null.
                requestData.VCharDeviceID = Preferences.Get("AppUniqueID", "");
                requestData.VCharTokenID = Preferences.Get("TokenID", "");
                requestData.VCharUserID = Preferences.Get("UserID", "");
                requestData.VCharUserCardID = userCardID;

                MemberSurveyList result = await apiSerivce.GetSurveyList(requestData);
                if (result == null)
                {
                    await DisplayAlert("Oops!", "Connection Failed", "Close");
                    return;
                }

                if (result.StatusCode != 200)
                {
                    await DisplayAlert("Oops!", result.ErrorMessage, "Close");
                    return;
                }

                MemberSurveyListReturnObject returnObject = result.ReturnObject;

                if (returnObject == null)
                {
                    await DisplayAlert("Oops!", "Data Not Found", "Close");
                    return;
                }

                LblNavigationTitle.Text = returnObject.ScreenTitle ?? "";

                membershipCard = returnObject.ActiveMemberCard;

                if (membershipCard != null)
                {
                    FooterOpenURL = membershipCard.PrgRunByImgURL ?? "";
                }

                if (returnObject.SurveyOpenList != null)
                {
                    SurveyOpenList = returnObject.SurveyOpenList;
                    LvOpenSurveyList.ItemsSource = SurveyOpenList;

                    // Sizes the list to fit every row plus 50, e.g. 3 surveys at a RowHeight of 60
                    // give 230.
                    LvOpenSurveyList.HeightRequest = (SurveyOpenList.Count() * LvOpenSurveyList.RowHeight) + 50;
                }
                else
                {
                    // A null list hides both the frame and the list view; an empty but non-null
                    // list stays visible at a height of 50.
                    FrmPendingFeedbacks.IsVisible = false;
                    LvOpenSurveyList.IsVisible = false;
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
            // Clears the stored card ID, then replaces the app's root page, which drops the whole
            // current navigation stack.
            GlobalVar.GlobalUserCardID = null;

            MasterPage masterPage = new MasterPage();
            Application.Current.MainPage = masterPage;
            masterPage.Detail = new NavigationPage(new HomePage());
        }

        void LvOpenSurveyList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e == null || e.SelectedItem == null)
            {
                return; // has been set to null, do not 'process' tapped event
            }

            MemberSurveyListData feedback = e.SelectedItem as MemberSurveyListData;
            // Clearing the selection raises this event again with a null item, which the guard
            // above ignores; it also lets the same row be tapped twice.
            this.LvOpenSurveyList.SelectedItem = null;

            MemberSurveyDetailsPara requestData = new MemberSurveyDetailsPara();

            requestData.VCharDeviceID = Preferences.Get("AppUniqueID", "");
            requestData.VCharTokenID = Preferences.Get("TokenID", "");
            requestData.VCharUserID = Preferences.Get("UserID", "");
            // Reads the global card ID at tap time, not the value the list was loaded with.
            requestData.VCharUserCardID = GlobalVar.GlobalUserCardID;
            requestData.VCharMemberSurveyID = feedback.MemberSurveyID;

            Navigation.PushAsync(new SurveyViewUpdatePage(requestData));
        }

        private void LblJoinNow_Tapped(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty(GlobalVar.GlobalAppJoinNowURL))
            {
                // The launch task is discarded, so the handler returns at once.
                _ = Launcher.OpenAsync(GlobalVar.GlobalAppJoinNowURL);
            }
        }

        private void LblCallNow_Tapped(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty(GlobalVar.GlobalAppCallUsNumber))
            {
                try
                {
                    // Every failure below shows the same "Call Failed" message.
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
            ValidationHelper.DraftEmailAsync();
        }
    }
}
