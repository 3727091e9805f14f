/*
 * Registers a card for a signed-in member: the form's three entries are validated, then posted
 * with the device, token and user identifiers saved in Preferences. On success the returned offers
 * and cards are written into shared GlobalVar lists. The app's main page is then replaced with a
 * fresh MasterPage whose detail is HomePage. The page also centres its layout on wide tablets and
 * offers taps that navigate home or open external links.
 */
using System;
using System.Linq;
using BradeRen.Helpers;
using BradeRen.Models;
using BradeRen.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeRen.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddCardPage : ContentPage
    {
        /// <summary>
        /// One ApiService instance per page, used only for the add-card post.
        /// </summary>
        readonly ApiService apiSerivce = new ApiService();
        public AddCardPage()
        {
            InitializeComponent();
            // Runs after InitializeComponent because it changes named XAML elements that only
            // exist once that call has built the page.
            SetPageUI();
        }
        private void SetPageUI()
        {
            // On tablets wider than 720 units, the middle column is fixed at 720 and the two star
            // columns split the rest equally; for a width of 1024 each side gets 152.
            if (Device.Idiom == TargetIdiom.Tablet)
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
        void TapHomePage_Tapped(System.Object sender, System.EventArgs e)
        {
            // Reset before the main page is replaced, the same reset done after a successful add.
            GlobalVar.GlobalUserCardID = null;
            MasterPage myMasterPage = new MasterPage();
            Application.Current.MainPage = myMasterPage;
            myMasterPage.Detail = new NavigationPage(new HomePage());
        }
        bool ValidateAddCardForm()
        {
            // Every check runs even after one fails, so each field's error label is updated in one
            // pass; the form is valid only if all three pass. Null entry text is checked as an
            // empty string.
            bool isValid = true;


            if (ValidationHelper.CheckIsValidProfileName(EntShortName.Text ?? "", true, LblEntShortNameError, "Enter Correct Name") == false)
            {
                isValid = false;
            }
            if (ValidationHelper.CheckIsValidNumber(EntCardNo.Text ?? "", true, LblEntCardNoError, "Incorrect Card Nubmer") == false)
            {
                isValid = false;
            }
            if (ValidationHelper.CheckIsValidAlphaNumeric(EntActivationCode.Text ?? "", true, LblEntActivationCodeError, "Incorrect Activation Nubmer") == false)
            {
                isValid = false;
            }
            return isValid;
        }
        async void BtnAddCard_Clicked(System.Object sender, System.EventArgs e)
        {
            if (ValidateAddCardForm() == false)
            {
                await DisplayAlert("Oops!", "Enter Correct Data", "Close");
                return;
            }
            try
            {
                MemberAddCardPara Para = new MemberAddCardPara();

                // Each stored value falls back to an empty string if it was never saved.
                Para.VCharDeviceID = Preferences.Get("AppUniqueID", "");
                Para.VCharTokenID = Preferences.Get("TokenID", "");
                Para.VCharUserID = Preferences.Get("UserID", "");

                Para.VCharCardShortFirstName = EntShortName.Text.Trim();
                Para.VCharCardNo = EntCardNo.Text.Trim();
                Para.VCharMobileAccessCode = EntActivationCode.Text.Trim();

                var postData = await apiSerivce.PostAddCardData(Para);
                // A null result is reported as a connection failure, and any status other than 200
                // shows the server's ErrorMessage.
                if (postData == null)
                {
                    await DisplayAlert("Oops!", "Connection Failed", "Close");
                    return;
                }
                else if (postData.StatusCode != 200)
                {
                    await DisplayAlert("Oops!", postData.ErrorMessage, "Close");
                    return;
                }
                else
                {
                    var returnObject = postData.ReturnObject;
                    // Only the first element of ReturnObject is read below.
                    if (returnObject == null || returnObject.Count == 0)
                    {
                        await DisplayAlert("Oops!", "No Records Found", "Close");
                        return;
                    }
                    else
                    {
                        //Set member offers
                        var cards = returnObject.First();
                        // When OffersList is absent, the previously stored global offers are kept
                        // unchanged.
                        if (cards.OffersList != null)
                        {
                            var offerList = cards.OffersList.ToList();
                            if (offerList != null)
                            {
                                GlobalVar.GlobalHomePageOffersList = offerList;
                            }
                        }

                        //set cards
                        if (cards.MemberCards != null)
                        {
                            // The main page is rebuilt only when MemberCards is present; otherwise
                            // the user stays on this page with no message.
                            var cardList = cards.MemberCards.ToList();
                            if (cardList != null)
                            {
                                GlobalVar.GlobalMemberCardsList = cardList;

                                GlobalVar.GlobalUserCardID = null;
                                MasterPage myMasterPage = new MasterPage();
                                // The menu list is refreshed with an empty string before the page
                                // becomes the main page.
                                myMasterPage.UpdateMenuList("");
                                Application.Current.MainPage = myMasterPage;
                                myMasterPage.Detail = new NavigationPage(new HomePage());
                            }
                        }
                    }
                }

            }
            catch (ArgumentNullException)
            {
                // Every exception from the post or the page swap shows the same message through
                // ShowErrorMsg instead of DisplayAlert.
                ValidationHelper.ShowErrorMsg("Connection Failed");
            }
            catch (Exception)
            {
                ValidationHelper.ShowErrorMsg("Connection Failed");
            }
        }

        void TapJoinNow_Tapped(System.Object sender, System.EventArgs e)
        {
            // Opens the stored join link, which defaults to an empty string; the launch is not
            // awaited.
            Launcher.OpenAsync(Preferences.Get("AppJoinNowURL", ""));
        }

        void TapCallUs_Tapped(System.Object sender, System.EventArgs e)
        {
        }

        void TapEmailUs_Tapped(System.Object sender, System.EventArgs e)
        {
        }

        void TapOpenURL_Tapped(System.Object sender, System.EventArgs e)
        {
            Xamarin.Essentials.Launcher.OpenAsync("http://www.vendor.example");
        }
    }
}
