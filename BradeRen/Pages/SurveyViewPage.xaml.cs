/*
 * Loads one member survey from the API and shows it on the page. The survey's master fields go
 * into labels, and its questions go into a list view sized to fit its rows. The constructor sets
 * the tablet layout first and then starts the load without awaiting it, so the page can appear
 * before the data arrives. Failures show an alert or an error message and leave the labels
 * untouched, except when the master record is missing, which clears them. Footer taps open the
 * home page, a join URL, the phone dialer or an email draft, using values from GlobalVar.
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
    public partial class SurveyViewPage : ContentPage
    {
        /// <summary>
        /// Holds the active card from the latest response; here it is read only to derive
        /// FooterOpenURL.
        /// </summary>
        MembershipCard membershipCard;

        ApiService apiSerivce = new ApiService();
        List<MemberSurveyDetailsQListData> surveyDetailsQList;
        MemberSurveyDetailsMstData surveyMstData;

        /// <summary>
        /// Becomes an empty string when the card has no PrgRunByImgURL, and stays null when the
        /// response has no card.
        /// </summary>
        string FooterOpenURL;

        public SurveyViewPage(MemberSurveyDetailsPara memberSurveyDetailsPara)
        {
            InitializeComponent();
            SetPageUI();

            // UpdateSurveyDetailsData is async void, so the constructor returns before the request
            // completes, and that method must catch its own exceptions.
            UpdateSurveyDetailsData(memberSurveyDetailsPara);
        }

        void SetPageUI()
        {
            // Only tablets wider than 720 units get the centred layout. For example, a 1024-wide
            // screen has a 720 middle column, and the two star columns split the remaining 304
            // into 152 each.
            if (Device.Idiom == TargetIdiom.Tablet && GlobalVar.GlobalDevideScreenWidth > 720)
            {
                StackLayoutNavigation.WidthRequest = 720;
                gridColumn0.Width = new GridLength(1, GridUnitType.Star);
                gridColumn1.Width = new GridLength(720);
                gridColumn2.Width = new GridLength(1, GridUnitType.Star);
            }
        }


        // MemberSurveyDetails
        async void UpdateSurveyDetailsData(MemberSurveyDetailsPara memberSurveyDetailsPara)
        {
            try
            {
                // A null result is treated as a connection failure, not as missing data.
                MemberSurveyDetails memberSurveyDetailData = await apiSerivce.GetSurveyDetails(memberSurveyDetailsPara);

                if (memberSurveyDetailData == null)
                {
                    await DisplayAlert("Oops!", "Connection Failed", "Close");
                }
                else
                {
                    // Any status other than 200 shows the server's message and returns before any
                    // label is changed.
                    if (memberSurveyDetailData.StatusCode != 200)
                    {
                        await DisplayAlert("Oops!", memberSurveyDetailData.ErrorMessage, "Close");
                        return;
                    }

                    MemberSurveyDetailsReturnObject returnObject = memberSurveyDetailData.ReturnObject;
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

                    if (returnObject.SurveyDetailsMst != null)
                    {
                        surveyMstData = returnObject.SurveyDetailsMst;
                        LblOutletCode.Text = surveyMstData.OutletCode;
                        LblBillDate.Text = surveyMstData.BillDate;
                        LblSurveyTitle.Text = surveyMstData.SurveyTitle;
                        LblSurveyTextMultiLine.Text = surveyMstData.SurveyText;
                        LblMemberAvgRating.Text = surveyMstData.MemberAvgRatingStars;
                        LblMemberFeedback.Text = surveyMstData.MemberFeedback;
                    }
                    else
                    {
                        // The alert is awaited before the clearing, so earlier values stay visible
                        // until it is closed. The question list is emptied too.
                        await DisplayAlert("Oops!", "Data Not Found", "Close");
                        LblOutletCode.Text = "";
                        LblBillDate.Text = "";
                        LblSurveyTitle.Text = "";
                        LblSurveyTextMultiLine.Text = "";
                        LblMemberAvgRating.Text = "";
                        LblMemberFeedback.Text = "";
                        LvSurveyQuestionsList.ItemsSource = null;
                        return;
                    }

                    // When the question list is null, the previous ItemsSource and height stay as
                    // they were.
                    if (returnObject.SurveyDetailsQList != null)
                    {
                        surveyDetailsQList = returnObject.SurveyDetailsQList;
                        LvSurveyQuestionsList.ItemsSource = surveyDetailsQList;
                        // Sets the height to row count times RowHeight so every row fits, e.g. 5
                        // questions at RowHeight 60 give 300.
                        LvSurveyQuestionsList.HeightRequest = surveyDetailsQList.Count() * LvSurveyQuestionsList.RowHeight;
                    }
                }
            }
            catch (ArgumentNullException)
            {
                // Any failure inside the load, including a failed alert, ends with this same
                // message.
                ValidationHelper.ShowErrorMsg("Connection Failed");
            }
            catch (Exception)
            {
                ValidationHelper.ShowErrorMsg("Connection Failed");
            }
        }

        private void TapMenuHome_Tapped(object sender, EventArgs e)
        {
            // Clears the selected card before MainPage is replaced, which drops the whole current
            // navigation stack in favour of a new master page showing HomePage.
            GlobalVar.GlobalUserCardID = null;

            var masterPage = new MasterPage();
            Application.Current.MainPage = masterPage;

            masterPage.Detail = new NavigationPage(new HomePage());
        }

        private void LblJoinNow_Tapped(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(GlobalVar.GlobalAppJoinNowURL))
            {
                // The open is not awaited, and a null or empty URL does nothing.
                Launcher.OpenAsync(GlobalVar.GlobalAppJoinNowURL);
            }
        }

        private void LblCallNow_Tapped(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(GlobalVar.GlobalAppCallUsNumber))
            {
                try
                {
                    // Every exception the dialer raises, such as an unsupported device, gives the
                    // same "Call Failed" message.
                    PhoneDialer.Open(GlobalVar.GlobalAppCallUsNumber);
                }
                catch (ArgumentNullException)
                {
                    ValidationHelper.ShowErrorMsg("Call Failed");
                }
                catch (FeatureNotSupportedException)
                {
                    ValidationHelper.ShowErrorMsg("Call Failed");
                }
                catch (Exception)
                {
                    ValidationHelper.ShowErrorMsg("Call Failed");
                }
            }
        }

        private void LblEmailUs_Tapped(object sender, EventArgs e)
        {
            // The draft is started without being awaited, so this handler returns at once.
            ValidationHelper.DraftEmailAsync();
        }
    }
}
