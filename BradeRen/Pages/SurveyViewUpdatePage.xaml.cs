/*
 * Shows one member survey fetched from the API and lets the member rate its questions and send
 * feedback. The constructor widens the layout for large tablets, then starts an unawaited async
 * load that fills the labels, the feedback entry and the question list, keeping the survey header
 * and questions in fields. The update button reads those fields: it checks mandatory ratings,
 * turns the ratings into XML and passes a parameter object to an async update that, on success,
 * replaces the app's main page with the survey list. Footer taps open a join link, the phone
 * dialer or an email draft.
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
    public partial class SurveyViewUpdatePage : ContentPage
    {
        /// <summary>
        /// Shared by the load and the update calls of this page.
        /// </summary>
        ApiService apiSerivce = new ApiService();
        MembershipCard membershipCard;
        /// <summary>
        /// Stays null until a load returns both a survey header and a question list; the update
        /// handler checks it before doing anything else.
        /// </summary>
        List<MemberSurveyDetailsQListData> surveyDetailsQList;
        /// <summary>
        /// Set only when the response carries a header, and the question list is stored only after
        /// that, so whenever the update passes its null check, this field is set as well.
        /// </summary>
        MemberSurveyDetailsMstData surveyMstData;
        /// <summary>
        /// Takes the active card's PrgRunByImgURL, or an empty string when that is null; stays null
        /// when no active card comes back.
        /// </summary>
        string FooterOpenURL;

        public SurveyViewUpdatePage(MemberSurveyDetailsPara memberSurveyDetailsPara)
        {
            InitializeComponent();
            SetPageUI();
            // The load is async void, so the constructor returns before any data arrives and the
            // page first shows its XAML defaults.
            DisplaySurveyDetailsData(memberSurveyDetailsPara);
        }
        private void SetPageUI()
        {
            // Only tablets wider than 720 get a centred 720-unit column; phones and narrower
            // tablets keep the XAML widths.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                if(GlobalVar.GlobalDevideScreenWidth > 720)
                {
                    StackLayoutNavigation.WidthRequest = 720;

                    // The two star columns share the remaining width equally, e.g. a width of 1000
                    // leaves 280, so each side column gets 140.
                    gridColumn0.Width = new GridLength(1, GridUnitType.Star);
                    gridColumn1.Width = new GridLength(720, GridUnitType.Absolute);
                    gridColumn2.Width = new GridLength(1, GridUnitType.Star);
                }
            }
        }
        private async void DisplaySurveyDetailsData(MemberSurveyDetailsPara memberSurveyDetailsPara)
        {
            try
            {
                MemberSurveyDetails memberSurveyDetail = await apiSerivce.GetSurveyDetails(memberSurveyDetailsPara);
                // The response is checked in order: no response at all, a non-200 status with the
                // server's message, then a missing ReturnObject.
                if (memberSurveyDetail == null)
                {
                    await DisplayAlert("Oops!", "Connection Failed", "Close");
                    return;
                }
                if (memberSurveyDetail.StatusCode != 200)
                {
                    await DisplayAlert("Oops!", memberSurveyDetail.ErrorMessage, "Close");
                    return;
                }
                var returnData = memberSurveyDetail.ReturnObject;
                if (returnData == null)
                {
                    await DisplayAlert("Oops!", "Data Not Found", "Close");
                    return;
                }

                LblNavigationTitle.Text = returnData.ScreenTitle ?? "";
                membershipCard = returnData.ActiveMemberCard;
                if(membershipCard != null)
                {
                    FooterOpenURL = membershipCard.PrgRunByImgURL ?? "";
                }

                // Without a header the page is cleared and the method returns before the question
                // list is stored, which leaves Update blocked.
                if (returnData.SurveyDetailsMst != null)
                {
                    surveyMstData = returnData.SurveyDetailsMst;
                    LblOutletCode.Text = surveyMstData.OutletCode;
                    LblBillDate.Text = surveyMstData.BillDate;
                    LblSurveyTitle.Text = surveyMstData.SurveyTitle;
                    LblSurveyTextMultiLine.Text = surveyMstData.SurveyText;
                    EntMemberFeedback.Text = surveyMstData.MemberFeedback;
                }
                else
                {
                    await DisplayAlert("Oops!", "Data Not Found", "Close");
                    LblOutletCode.Text = "";
                    LblBillDate.Text = "";
                    LblSurveyTitle.Text = "";
                    LblSurveyTextMultiLine.Text = "";
                    EntMemberFeedback.Text = "";
                    LvSurveyQuestionsList.ItemsSource = null;
                    return;
                }
                if (returnData.SurveyDetailsQList!=null)
                {
                    surveyDetailsQList = returnData.SurveyDetailsQList;
                    LvSurveyQuestionsList.ItemsSource = surveyDetailsQList;
                    // Sizing the list to row count times RowHeight shows every question at once,
                    // e.g. 5 rows at 60 give a height of 300.
                    LvSurveyQuestionsList.HeightRequest = surveyDetailsQList.Count() * LvSurveyQuestionsList.RowHeight;
                }
               
            }
            catch (ArgumentNullException)
            {
                // Both catch blocks report the same message, so a failed parse and a failed
                // request look alike to the user.
                ValidationHelper.ShowErrorMsg("Connection Failed");
            }
            catch (Exception)
            {
                ValidationHelper.ShowErrorMsg("Connection Failed");
            }
        }
        private void TapMenuHome_Tapped(object sender, EventArgs e)
        {
            // Clears the selected card before returning home.
            GlobalVar.GlobalUserCardID = null;
            var mainPage = new MasterPage();
            // Replacing MainPage rebuilds the menu and navigation from scratch, so this page is
            // not left on a back stack.
            Application.Current.MainPage = mainPage;
            mainPage.Detail = new NavigationPage(new HomePage());
        }

        private void BtnUpdate_Clicked(object sender, EventArgs e)
        {
            try
            {
                bool isAnyViolation = false;
                List<SurveyQListUpdate> surveyQListUpdates = new List<SurveyQListUpdate>();
                MemberSurveyUpdatePara memberSurveyUpdatePara = new MemberSurveyUpdatePara();

                if (surveyDetailsQList == null)
                {
                    DisplayAlert("Oops!", "Data Not Found", "Close");
                    return;
                }

                // Every question goes into the update list whether or not it passes; each error
                // flag is first reset so that marks from an earlier attempt disappear.
                foreach (var item in surveyDetailsQList)
                {
                    item.IsShowError = false;
                    var surveyQList = new SurveyQListUpdate();

                    surveyQList.MRating = item.MemberRating;
                    surveyQList.MSDetailID = item.MemberSurveyDetailID;
                    
                    surveyQListUpdates.Add(surveyQList);

                    // IsMandatory is compared as the text "True"; a null IsMandatory or
                    // MemberRating throws here and the outer catch shows "Connection Failed!".
                    if(item.IsMandatory.Trim().ToString()== "True")
                    {
                        // A mandatory question fails when its rating is blank or whitespace, and
                        // the next check also fails it when the rating is "0".
                        if (string.IsNullOrEmpty(item.MemberRating.Trim()))
                        {
                            item.IsShowError = true;
                            isAnyViolation = true;
                        }
                        if (item.MemberRating.Trim() == "0")
                        {
                            item.IsShowError = true;
                            isAnyViolation = true;
                        }
                    }
              
                }
                // Setting ItemsSource to null and back rebinds the rows so they show the new
                // IsShowError values.
                LvSurveyQuestionsList.ItemsSource = null;
                LvSurveyQuestionsList.ItemsSource = surveyDetailsQList;

                // The alert is not awaited, as this handler is synchronous; validation failures
                // stop here with nothing sent.
                if (isAnyViolation)
                {
                    DisplayAlert("Oops!", "Please share rating for all mandatory questions!","Close");
                }
                if (!isAnyViolation)
                {
                    // to replace the " with ‡ - as we manually deserializing it, 
                    // if not , data will be gone when deserializing .
                    var doubleQuote = char.ConvertFromUtf32(34);
                    var surveyDetailsXMLList = BLLServices.GetXMLFromObject(surveyQListUpdates).Replace(doubleQuote, "‡");
                    // Stored identifiers fall back to an empty string when absent; the card id
                    // comes from the global value and may be null.
                    memberSurveyUpdatePara.VCharDeviceID = Preferences.Get("AppUniqueID", "");
                    memberSurveyUpdatePara.VCharTokenID = Preferences.Get("TokenID", "");
                    memberSurveyUpdatePara.VCharUserID = Preferences.Get("UserID", "");
                    memberSurveyUpdatePara.VCharUserCardID = GlobalVar.GlobalUserCardID;
                    memberSurveyUpdatePara.VCharMemberSurveyID = surveyMstData.MemberSurveyID;
                    memberSurveyUpdatePara.VCharMemberFeedback = EntMemberFeedback.Text;
                    memberSurveyUpdatePara.VCharSurveyDetailsXMLList = surveyDetailsXMLList;

                    // UpdateSurveyQList is async void and not awaited, so this handler returns at
                    // once and its catch never sees errors from the request; the update method
                    // handles its own.
                    UpdateSurveyQList(memberSurveyUpdatePara);
                }
            }
            catch (Exception)
            {
                ValidationHelper.ShowErrorMsg("Connection Failed!");
            }
        }
        private async void UpdateSurveyQList(MemberSurveyUpdatePara memberSurveyUpdatePara)
        {
            try
            {
                MemberSurveyUpdate memberSurveyUpdate = await apiSerivce.UpdateSurveyDetails(memberSurveyUpdatePara);

                // A missing response gets an alert, while a non-200 status or a missing
                // ReturnObject get the helper's error message instead.
                if (memberSurveyUpdate == null)
                {
                    await DisplayAlert("Oops!", "Connection Failed", "Cancel");
                    return;
                }

                // throwing error msg
                if (memberSurveyUpdate.StatusCode != 200)
                {
                    ValidationHelper.ShowErrorMsg(memberSurveyUpdate.ErrorMessage ?? "");
                    return;
                }
                if (memberSurveyUpdate.ReturnObject == null)
                {
                    ValidationHelper.ShowErrorMsg("Response Failed!");
                    return;
                }
                else
                {
                    // On success the server's ErrorMessage field is shown as the thank-you text,
                    // and once it is dismissed the app restarts at the survey list.
                    await DisplayAlert("Thanks", memberSurveyUpdate.ErrorMessage, "OK");
                    var mainPage = new MasterPage();
                    Application.Current.MainPage = mainPage;
                    mainPage.Detail = new NavigationPage(new SurveyListPage());

                    return;
                }
            }
            catch (Exception)
            {
                ValidationHelper.ShowErrorMsg("Connection Failed!");
            }
        }

        private void LblJoinNow_Tapped(object sender, EventArgs e)
        {
            // The join link is opened only when one is set; the launch call is not awaited.
            if (!string.IsNullOrEmpty(GlobalVar.GlobalAppJoinNowURL))
            {
                Launcher.OpenAsync(GlobalVar.GlobalAppJoinNowURL);
            }
        }

        private void LblCallNow_Tapped(object sender, EventArgs e)
        {
            // Each failure case, whether a null number, an unsupported dialer or any other error,
            // shows the same "Call Failed" message.
            if (!string.IsNullOrEmpty(GlobalVar.GlobalAppCallUsNumber))
            {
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
            // Started without awaiting, so this handler returns before the email draft opens.
            ValidationHelper.DraftEmailAsync();
        }
    }
}
