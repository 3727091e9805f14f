/*
 * Shows the member's home screen: a carousel of membership cards, a list of special offers, and
 * links to join, call or email. Each time the page appears, GetHomePageData checks for a stored
 * user ID. It then either reuses card and offer lists already held in GlobalVar, or fetches them
 * through ApiService and stores the profile fields, lists and welcome image in GlobalVar for other
 * pages. After a fetch it may send the user to add a card, or ask once about open surveys and once
 * about an app update. Tapping a card stores its ID in GlobalVar and opens the card dashboard as
 * the new root page. Tapping an offer pushes that offer's detail page.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

using BradeRen.Models;
using BradeRen.Helpers;
using BradeRen.Services;


namespace BradeRen.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        /// <summary>
        /// One service instance is kept for the page's lifetime and used for the home page data
        /// call.
        /// </summary>
        private ApiService apiSerivce = new ApiService();
        /// <summary>
        /// Holds the response's return objects; only the first element is read.
        /// </summary>
        List<MemberHomePageDataReturnObject> HomePageDataReturnObject;
        /// <summary>
        /// Card list that GrdTapCard_Tapped searches by card ID; it is null until data has loaded
        /// or the cache has been reused.
        /// </summary>
        List<MemberCards> MemberCardsList;
        List<HomePageOffersList> OffersList;
        ObservableCollection<MenuItemsList> menuList1 = new ObservableCollection<MenuItemsList>();

        /// <summary>
        /// The layout is set once here, while loading data is left to OnAppearing, so the data
        /// check runs every time the page is shown.
        /// </summary>
        public HomePage()
        {
            InitializeComponent();
            SetPageUI();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            LblNavigationTitle.Text = "Membership Cards";
            // Clears any previously chosen card; GrdTapCard_Tapped sets it again before it opens
            // the dashboard.
            GlobalVar.GlobalUserCardID = null;
            GetHomePageData();
        }

        /// <summary>
        /// On tablets wider than 720 units, the content is held to a 720-unit middle column with
        /// equal star columns on either side. For example, if the grid spans a 1024-wide screen,
        /// each side column gets (1024 - 720) / 2 = 152.
        /// </summary>
        private void SetPageUI()
        {
            //Set Screen width for large screen devices
            if (Xamarin.Forms.Device.Idiom == TargetIdiom.Tablet && GlobalVar.GlobalDevideScreenWidth > 720)
            {
                StackLayoutNavigation.WidthRequest = 720;
                gridColumn0.Width = new GridLength(1, GridUnitType.Star);
                gridColumn1.Width = new GridLength(720);
                gridColumn2.Width = new GridLength(1, GridUnitType.Star);
            }
        }

        /// <summary>
        /// The method is async void, so its caller cannot await it or see its exceptions; the try
        /// block below turns any failure into a message.
        /// </summary>
        private async void GetHomePageData()
        {
            // Without a stored user ID the session is treated as ended: both keys are cleared, and
            // the login page becomes the new root so Back cannot return here.
            if (string.IsNullOrEmpty(Preferences.Get("UserID", "")))
            {
                Preferences.Remove("TokenID");
                Preferences.Remove("UserID");

                //Show Login Page and remove backwards login access
                Application.Current.MainPage = new NavigationPage(new LoginPage());
                return;
            }

            // A welcome image kept from an earlier load is shown at once, before any network call.
            if (GlobalVar.GlobalWelcomeNoteURL != null)
            {
                FFImgEmptyCard.Source = GlobalVar.GlobalWelcomeNoteURL;
            }

            //If coming back from Manager password change page
            if (GlobalVar.GlobalMemberCardsList != null)
            {
                // Cached path: no request is made, and offers are taken from the global list
                // stored by an earlier fetch, which may be null if none were stored.
                CardView1.ItemsSource = GlobalVar.GlobalMemberCardsList;
                LvOffersList.ItemsSource = GlobalVar.GlobalHomePageOffersList;
                MemberCardsList = GlobalVar.GlobalMemberCardsList;
                return;
            }

            // The cache check above returned if the global list was set, so here it is null and
            // this line empties the carousel before the fetch.
            CardView1.ItemsSource = GlobalVar.GlobalMemberCardsList;

            try
            {
                string deviceID = Preferences.Get("AppUniqueID", "");
                string tokenID = Preferences.Get("TokenID", "");
                string userID = Preferences.Get("UserID", "");
                string geoLatitude = GlobalVar.GlobalUserGeolatitude;
                string geoLongitude = GlobalVar.GlobalUserGeolongitude;
                // "DONT HAVE" is sent in place of a push token when none has been stored.
                string firebaseTokenID = Preferences.Get("FirebaseToken", "DONT HAVE");
                string strTotalOpenSurveys = "0";

                MemberHomePageData memberHomePageData = await apiSerivce.GetMemberHomePageData(deviceID, tokenID, userID, geoLatitude, geoLongitude, firebaseTokenID);

                //Checking if object exits or not
                if (memberHomePageData == null)
                {
                    await DisplayAlert("Oops!", "Connection Failed", "Close");
                    return;
                }

                // Any status other than 200 shows the server's own error message and stops the
                // load.
                if (memberHomePageData.StatusCode != 200)
                {
                    await DisplayAlert("Oops!", memberHomePageData.ErrorMessage, "Close");
                    return;
                }

                HomePageDataReturnObject = memberHomePageData.ReturnObject;
                if (HomePageDataReturnObject == null || HomePageDataReturnObject.Count == 0)
                {
                    await DisplayAlert("Oops!", "No Records Found", "Close");
                    return;
                }

                GlobalVar.GlobalUserFirstName = HomePageDataReturnObject.First().FirstName;
                GlobalVar.GlobalUserLastsName = HomePageDataReturnObject.First().LastName;
                // The null-conditional Trim lets either name be missing: first name "Ann " with a
                // null last name gives "Ann " (Ann, a space, then nothing).
                GlobalVar.GlobalUserFullName = GlobalVar.GlobalUserFirstName?.Trim() + " " + GlobalVar.GlobalUserLastsName?.Trim();
                GlobalVar.GlobalUserEmail = HomePageDataReturnObject.First().UserEmail;
                GlobalVar.GlobalUserMobileNumber = HomePageDataReturnObject.First().UserMobileNumber;
                GlobalVar.GlobalWelcomeNoteURL = HomePageDataReturnObject.First().WelcomeNoteURL;
                FFImgEmptyCard.Source = HomePageDataReturnObject.First().WelcomeNoteURL;                 //Set Welcome Note URL

                // The count stays a string, and is compared below against the literal "0".
                strTotalOpenSurveys = HomePageDataReturnObject.First().TotalOpenSurveys; //Set Open Survey Count

                //Shhow Card Information only if cards are available

                //Set Member Card Information
                if (HomePageDataReturnObject.First().MemberCards != null)
                {
                    // The card list is copied into GlobalVar so that later appearances of the page
                    // take the cached path and skip the request.
                    MemberCardsList = HomePageDataReturnObject.First().MemberCards.ToList();
                    if (MemberCardsList != null)
                    {
                        GlobalVar.GlobalMemberCardsList = MemberCardsList;
                        CardView1.ItemsSource = GlobalVar.GlobalMemberCardsList;
                    }
                    else
                    {
                        // SHOW ADDCARD PAGE
                        MasterPage masterPage = new MasterPage();
                        // MainPage is replaced before Detail is set, so the add-card page becomes
                        // the root's detail and there is no back path to this page.
                        Xamarin.Forms.Application.Current.MainPage = masterPage;
                        masterPage.Detail = new NavigationPage(new AddCardPage());
                        return;
                    }
                }
                else
                {
                    // SHOW ADD CARD PAGE
                    MasterPage masterPage = new MasterPage();
                    Xamarin.Forms.Application.Current.MainPage = masterPage;
                    masterPage.Detail = new NavigationPage(new AddCardPage());
                    return;
                }

                //Set Special Offers List
                if (HomePageDataReturnObject.First().OffersList != null)
                {
                    // The offers are stored globally as well, so the cached path at the top can
                    // restore them.
                    OffersList = HomePageDataReturnObject.First().OffersList.ToList();
                    if (OffersList != null)
                    {
                        LvOffersList.ItemsSource = OffersList;
                        GlobalVar.GlobalHomePageOffersList = OffersList;
                    }
                }

                //Set Offer if - (Only for Members)
                if (strTotalOpenSurveys != "0")
                {
                    // The flag is set before the prompt is awaited, so later loads skip the survey
                    // question while it stays true. A null count is not "0" either, so it also
                    // reaches this check.
                    if (!GlobalVar.GlobalCheckOpenSurvey)
                    {
                        GlobalVar.GlobalCheckOpenSurvey = true;
                        var answer = await DisplayAlert("Share Your Feedback!", "Thanks for visiting, would you like to share your experience with us?", "Now", "Later");
                        if (answer) //User select Now to take the survey
                        {
                            MasterPage masterPageSurvey = new MasterPage();
                            Xamarin.Forms.Application.Current.MainPage = masterPageSurvey;
                            masterPageSurvey.Detail = new NavigationPage(new SurveyPendingListPage());
                        }
                    }
                }

                //App Version Check
                if (HomePageDataReturnObject.First().AppVersion != null)
                {
                    // Only the first AppVersion entry is used; its fields drive both the login
                    // image link and the update prompt.
                    AppVersion appversion = HomePageDataReturnObject.First().AppVersion.ToList().FirstOrDefault();

                    //Set Login Page top image link
                    if (appversion != null && appversion.LoginTopImgScr != null)
                    {
                        GlobalVar.GlobalLoginTopImgScrLink = appversion.LoginTopImgScr;
                    }

                    //Update App Version Only Once
                    if (appversion != null && GlobalVar.GlobalCheckAppUpdate == false)
                    {
                        string strPlatform = DeviceInfo.Platform.ToString() ?? "";
                        // As with the survey flag, this is set before any await, so the update
                        // prompt is shown at most once while the flag stays true.
                        GlobalVar.GlobalCheckAppUpdate = true;

                        //Check the Android App Version
                        if (DeviceInfo.Platform.ToString().Trim() == "Android" 
                            && appversion.AndroidShowUpdatePopup?.Trim() == "Y" 
                            && AppInfo.VersionString.ToString().Trim() != appversion.AndroidVersion?.Trim())
                        {
                            // The versions are compared as trimmed strings, not as numbers, so
                            // "1.2" against "1.2.0" counts as different and shows the prompt, as
                            // does a null AndroidVersion.
                            var answer = await DisplayAlert("Application", appversion.VersionUpdateMessage?.Trim() ?? "", "Update", "Later");
                            if (answer) //User select Update
                            {
                                if (!string.IsNullOrEmpty(appversion.AndroidAppURL))
                                    await Launcher.OpenAsync(appversion.AndroidAppURL);
                            }
                        }

                        //Check the iOS App Version
                        if (strPlatform == "iOS" 
                            && appversion.iOSShowUpdatePopup?.Trim() == "Y" 
                            && AppInfo.VersionString.ToString().Trim() != appversion.iOSVersion?.Trim())
                        {
                            // The iOS branch compares strPlatform, while the Android branch calls
                            // ToString again; both give the same text.
                            var answer = await DisplayAlert("Application", appversion.VersionUpdateMessage?.Trim() ?? "", "Update", "Later");
                            if (answer) //User select Update
                            {
                                if (!string.IsNullOrEmpty(appversion.iOSAppURL))
                                    await Launcher.OpenAsync(appversion.iOSAppURL);
                            }
                        }

                    }
                }
            }
            catch (ArgumentNullException)
            {
                // Both handlers show the same message; any failure during the fetch, the parsing
                // or the prompts ends the load at that point.
                ValidationHelper.ShowErrorMsg("Connection Failed");
            }
            catch (Exception)
            {
                ValidationHelper.ShowErrorMsg("Connection Failed");
            }
        }
        private void TapMenuLogOut_Tapped(object sender, EventArgs e)
        {
            // Log-out replaces the whole page stack, so Back cannot return to the home page.
            Application.Current.MainPage = new NavigationPage(new LogOutPage());
        }
        private void LvOffersList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting SelectedItem to null below raises ItemSelected again with a null item, and
            // this guard ends that second call.
            if (e == null || e.SelectedItem == null)
            {
                return;
            }
            HomePageOffersList item = e.SelectedItem as HomePageOffersList;

            //Invoke List Deselect Function
            LvOffersList.SelectedItem = null;

            // The request parameters come from stored preferences plus the tapped offer's
            // PromotionID, and the detail page is pushed onto the current navigation stack.
            MemberOfferDetailsPara memberOfferDetailsPara = new MemberOfferDetailsPara();
            memberOfferDetailsPara.VCharDeviceID = Preferences.Get("AppUniqueID", "");
            memberOfferDetailsPara.VCharTokenID = Preferences.Get("TokenID", "");
            memberOfferDetailsPara.VCharUserID = Preferences.Get("UserID", "");
            memberOfferDetailsPara.VCharPromotionID = item.PromotionID;
            Navigation.PushAsync(new OffersDetailPage(memberOfferDetailsPara));
        }
        private void UpdateCarouselImages()
        {
            // Rebinds the carousel to whatever card list GlobalVar holds at that moment.
            CardView1.ItemsSource = GlobalVar.GlobalMemberCardsList;
        }
        private void LblJoinNow_Tapped(object sender, EventArgs e)
        {
            // The link is opened only when a join URL is set; the launch is not awaited.
            if (!string.IsNullOrEmpty(GlobalVar.GlobalAppJoinNowURL))
            {
                Launcher.OpenAsync(GlobalVar.GlobalAppJoinNowURL);
            }
        }
        private void LblCallNow_Tapped(object sender, EventArgs e)
        {
            // An empty number is skipped silently, and every dialer failure shows the same "Call
            // Failed" message.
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
            ValidationHelper.DraftEmailAsync();
        }
        private void BtnAddCard_Clicked(object sender, EventArgs e)
        {
            //First Time Request
            Navigation.PushAsync(new AddCardPage());
        }
        private void GrdTapCard_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Each card's Grid carries that card's UserCardID in ClassId, which links the
                // tapped view to its entry in MemberCardsList.
                Grid crview = (Grid)sender;

                MemberCards memberCard = MemberCardsList
                .Where(itm => itm.UserCardID == crview.ClassId.ToString())
                .FirstOrDefault();

                //If Card object with Route exits
                if (memberCard != null)
                {
                    // The chosen ID goes into GlobalVar before the dashboard page is created, and
                    // OnAppearing clears it again when the home page returns.
                    GlobalVar.GlobalUserCardID = memberCard.UserCardID;
                    MasterPage masterPage = new MasterPage();
                    Xamarin.Forms.Application.Current.MainPage = masterPage;
                    masterPage.Detail = new NavigationPage(new CardDashbordPage());
                }
            }
            catch (ArgumentNullException)
            {
                /* Do nothing */
            }
            catch (FeatureNotSupportedException)
            {
                /* Do nothing */
            }
            catch (Exception)
            {
                /* Do nothing */
            }
        }
    }
}
