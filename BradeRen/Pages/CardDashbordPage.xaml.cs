/*
 * Shows the dashboard for one membership card. The constructor reads the selected card ID from a
 * global and starts an unawaited load. That load asks the API service for dashboard data, fills
 * the labels, banner carousel, notification badges and footer, and then fetches the side menu.
 * Taps on tiles push list pages for the same card, the discount tile fetches a code into a popup,
 * and menu selections open a page found by class name, a web view or an external link. The card
 * ID, footer URL and helpdesk number are kept in fields so the tap handlers can read them after
 * loading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BradeRen.Models;
using BradeRen.Services;
using BradeRen.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeRen.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CardDashbordPage : ContentPage
    {
        /// <summary>
        /// Menu entries from the second API call, bound to ListViewMenu; null when the menu
        /// response has no items.
        /// </summary>
        private List<MenuItemsList> menuList;

        ApiService apiSerivce { get; } = new ApiService();
        /// <summary>
        /// First card of the dashboard response; it stays null until a response with at least one
        /// card arrives.
        /// </summary>
        private MembershipCard membershipCard;
        private List<TopBanners> topBannersList;

        /// <summary>
        /// Set only when the dashboard response holds at least one card; the footer tap passes it
        /// to the launcher as is.
        /// </summary>
        private string FooterOpenURL;
        /// <summary>
        /// Copied once from the global in the constructor and reused for every request and list
        /// page opened from here.
        /// </summary>
        private string StrUserCardID;
        /// <summary>
        /// Empty or unset means the helpdesk tap does nothing.
        /// </summary>
        private string StrHelpDeskNumber;
        public CardDashbordPage()
        {

            InitializeComponent();
            // The template must exist before UpdateCarouselImages assigns the banner list as
            // ItemsSource.
            TheCarousel.ItemTemplate = CreateTopBannerTemplate();

            SetPageUI();

            StrUserCardID = GlobalVar.GlobalUserCardID;

            // Not awaited, so the constructor returns at once and the labels fill in when the
            // requests finish.
            UpdateDashBoardData(StrUserCardID);
        }
        private void SetPageUI()
        {
            // Only tablets wider than 720 units get both layouts capped at 720; phones and
            // narrower tablets keep their default widths.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                if(GlobalVar.GlobalDevideScreenWidth > 720)
                {
                    PageAbsoluteLayout.WidthRequest = 720;
                    StackLayoutNavigation.WidthRequest = 720;
                }

            }
        }
        private async void UpdateDashBoardData(string userCardID)
        {
            try
            {
                List<CardDashboardReturnObject> cardDashboardREturn = new List<CardDashboardReturnObject>();
                List<MembershipCard> membershipCardList = new List<MembershipCard>();
                CardDashboardPara cardDashboardPara = new CardDashboardPara();
                // Each credential falls back to an empty string when it was never saved, and the
                // request is still sent.
                cardDashboardPara.VCharDeviceID = Preferences.Get("AppUniqueID", "");
                cardDashboardPara.VCharTokenID = Preferences.Get("TokenID", "");
                cardDashboardPara.VCharUserID = Preferences.Get("UserID", "");
                cardDashboardPara.VCharUserCardID = userCardID;

                var cardDashboardData = await apiSerivce.GetCardDashboard(cardDashboardPara);
                // Any status other than 200 stops before anything is drawn or the menu is
                // requested; a null response throws here and lands in the generic catch.
                if (cardDashboardData.StatusCode != 200)
                {
                    await DisplayAlert("Oops!", "Connection Failed", "Close");
                    return;
                }
                cardDashboardREturn = cardDashboardData.ReturnObject;

                if (cardDashboardREturn == null || cardDashboardREturn.Count == 0)
                {
                    await DisplayAlert("Oops!", "Data Not Found", "Close");
                    return;
                }

                // Only the first return object is used; the null-conditional calls give null lists
                // instead of failing when a part is missing.
                membershipCardList = cardDashboardREturn.First().MemberCards?.ToList();
                topBannersList = cardDashboardREturn.First().TopBannersList?.ToList();
                // Banners are shown even when the card list turns out empty.
                if (topBannersList != null)
                {
                    UpdateCarouselImages(topBannersList);
                }

                // Labels, footer and badges are filled only when at least one card exists, but the
                // menu below is requested either way.
                if (membershipCardList != null && membershipCardList.Count > 0)
                {
                    membershipCard = membershipCardList.FirstOrDefault();

                    LblNavigationTitle.Text = cardDashboardREturn.FirstOrDefault().ScreenTitle ?? "";
                    LblMemberSince.Text = cardDashboardREturn.FirstOrDefault().MemberSince ?? "";
                    LblTotalVisits.Text = cardDashboardREturn.FirstOrDefault().TotalVisits ?? "";
                    LblTotalSpends.Text = cardDashboardREturn.FirstOrDefault().TotalSpends ?? "";
                    LblTotalDiscounts.Text = cardDashboardREturn.FirstOrDefault().TotalDiscounts ?? "";
                    FooterOpenURL = cardDashboardREturn.FirstOrDefault().PrgRunByImgOpenURL ?? "";
                    StrHelpDeskNumber = cardDashboardREturn.FirstOrDefault().HelpdeskNumber ?? "";

                    // Both globals receive the same open URL.
                    GlobalVar.GlobalMembershipFooterImgOpenURL = cardDashboardREturn.FirstOrDefault().PrgRunByImgOpenURL ?? "";
                    GlobalVar.GlobalMembershipFooterImgLink = cardDashboardREturn.FirstOrDefault().PrgRunByImgOpenURL ?? "";


                    LblCardNo.Text = membershipCard.CardNo ?? "";
                    LblCardExpiry.Text = membershipCard.CardExpiry ?? "";
                    LblNameOnCard.Text = membershipCard.NameOnCard ?? "";
                    LblVouchersCount.Text = membershipCard.Vouchers ?? "";
                    LblRedemptionsCount.Text = membershipCard.Redemptions ?? "";

                    // Only "0" or an empty string hides both badges; any other value, null
                    // included, shows both with that text.
                    if (membershipCard.NewMessages == "0" || membershipCard.NewMessages == "")
                    {
                        FrmMenuNotification.IsVisible = false;
                        FrmCardNotifications.IsVisible = false;
                    }
                    else
                    {
                        FrmMenuNotification.IsVisible = true;
                        FrmCardNotifications.IsVisible = true;
                        LblMenuNotifications.Text = membershipCard.NewMessages;
                        LblNotificationsCount.Text = membershipCard.NewMessages;
                    }
                    ImgFooterBanner.Source = membershipCard.PrgRunByImgURL ?? "";
                }

                // Reuses the credentials from the dashboard request so both calls identify the
                // same device, user and card.
                var menuData = await apiSerivce.GetCardDashboardMenu(new MemberCardAppMenuPara { VCharDeviceID = cardDashboardPara.VCharDeviceID, VCharTokenID = cardDashboardPara.VCharTokenID, VCharUserID = cardDashboardPara.VCharUserID, VCharUserCardID = userCardID });
                // If the response, its list or its first entry is missing, menuList becomes null
                // and the list view is emptied.
                menuList = menuData?.ReturnObject?.FirstOrDefault()?.MenuItems;
                ListViewMenu.ItemsSource = menuList;
            }
            catch (ArgumentNullException)
            {
                // Both catch branches show the same message, so any failure in either request or
                // in the UI updates ends the load quietly.
                ValidationHelper.ShowErrorMsg("Connection Failed");
            }
            catch (Exception)
            {
                ValidationHelper.ShowErrorMsg("Connection Failed");
            }
        }
        private void UpdateCarouselImages(List<TopBanners> topBannersList)
        {
            TheCarousel.ItemsSource = topBannersList;
            // Every 5 seconds the carousel moves one step. With 3 banners the positions run 0, 1,
            // 2, 0. Returning false once the page has no Parent stops the timer.
            Device.StartTimer(TimeSpan.FromSeconds(5), () =>
            {
                // The Count check avoids a modulo by zero when the banner list is empty.
                TheCarousel.Position = topBannersList.Count > 0 ? (TheCarousel.Position + 1) % topBannersList.Count : 0;
                return Parent != null;
            });
        }
        private async void GetDiscountCode()
        {
            try
            {
                GetCardDiscountCodePara cardDiscountCodePara = new GetCardDiscountCodePara();
                cardDiscountCodePara.VCharDeviceID = Preferences.Get("AppUniqueID", "");
                cardDiscountCodePara.VCharTokenID = Preferences.Get("TokenID", "");
                cardDiscountCodePara.VCharUserID = Preferences.Get("UserID", "");
                cardDiscountCodePara.VCharUserCardID = StrUserCardID;

                var discountCodeResponce = await apiSerivce.GetCardDiscount(cardDiscountCodePara);
                // Unlike the dashboard call, a null response is checked here before the status is
                // read.
                if (discountCodeResponce == null)
                {
                    await DisplayAlert("Oops!", "Connection Failed", "Close");
                    return;
                }
                if (discountCodeResponce.StatusCode != 200)
                {
                    // For a non-200 status the message comes from the server's ErrorMessage.
                    await DisplayAlert("Oops!", discountCodeResponce.ErrorMessage, "Close");
                    return;
                }
                var discountCodeReturn = discountCodeResponce.ReturnObject;

                if (discountCodeReturn == null || discountCodeReturn.Count == 0)
                {
                    await DisplayAlert("Oops!", "Data Not Found", "Close");
                    return;
                }
                // The popup shows only the first entry and joins first and last name with one
                // space; TapCardDiscount_Tapped hides it again.
                popupCardDiscount.IsVisible = true;
                LblPopupCardNo.Text = discountCodeReturn.First().CardNumber;
                LblPopupNameOnCard.Text = discountCodeReturn.First().FirstName + " " + discountCodeReturn.First().LastName;
                LblPopupDiscountCode.Text = discountCodeReturn.First().CardDiscountCode;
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
        private void TapVouchers_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new VouchersListPage(StrUserCardID));
        }

        private void TapRedemptions_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new RedemptionListPage(StrUserCardID));
        }

        private void TapNotifications_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new NotificationsListPage(StrUserCardID));
        }

        private void TapReferrals_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new ReferralsListPage());
        }

        private void TapCardDiscounts_Tapped(object sender, EventArgs e)
        {
            // Not awaited; each tap starts a separate request.
            GetDiscountCode();
        }

        private void TapBooking_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new ReservationOptionsPage(StrUserCardID));
        }
        private void ListViewMenu_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var itemmenu = e.SelectedItem as MenuItemsList;
            if (itemmenu != null)
            {
                // MenuType picks the action: "SCR" is a page class name, "HTM" a web view and
                // "URL" an external link. Other values do nothing.
                if (itemmenu.MenuType == "SCR")
                {
                    // The trimmed MenuValue is matched against ContentPage subclasses in this
                    // page's own assembly.
                    Type type = GetTypeByString(itemmenu.MenuValue.Trim(), this.GetType().GetTypeInfo().Assembly);
                    if (type != null)
                    {
                        // Activator needs a public parameterless constructor; the created page is
                        // wrapped in its own NavigationPage before it is pushed.
                        Navigation.PushAsync(new NavigationPage((Page)Activator.CreateInstance(type)));
                    }
                    else
                    {
                        DisplayAlert("Oops!", "Selected Screen Not Openning", "Close");
                    }
                }
                if (itemmenu.MenuType == "HTM")
                {
                    Navigation.PushAsync(new WebViewPage(itemmenu));
                }
                if (itemmenu.MenuType == "URL")
                {
                    if (!String.IsNullOrEmpty(itemmenu.MenuValue))
                    {
                        // Not awaited, so a failure to open the link is not reported here.
                        Launcher.OpenAsync(itemmenu.MenuValue);
                    }
                    else
                    {
                        DisplayAlert("Oops!", "Selected Screen Not Openning", "Close");
                    }
                }
            }
        }

        /// <summary>
        /// Matches by simple class name only, ignoring namespaces, and only for ContentPage
        /// subclasses. It returns null when nothing matches and throws ArgumentException when two
        /// or more types share the name. The query is deferred, so each Count and First call runs
        /// it again.
        /// </summary>
        public static Type GetTypeByString(string type, Assembly lookIn)
        {
            IEnumerable<Type> types = from t in lookIn.DefinedTypes where t.Name == type && t.IsSubclassOf(typeof(ContentPage)) select (Type)t;

            if (types.Count() == 0)
            {
                return null;
            }
            if (types.Count() > 1)
            {
                throw new ArgumentException("The type you were looking for was found multiple times.", "type");
            }

            return types.First();
        }

        private void TapFooterUrl_Tapped(object sender, EventArgs e)
        {
            Launcher.OpenAsync(FooterOpenURL);
        }
        private void BtnLogOut_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new LogOutPage());
        }
        private void TapMenuNotifications_Tapped(object sender, EventArgs e)
        {
            // Reads the global instead of StrUserCardID; the two hold the same value unless the
            // global changed after this page was built.
            Navigation.PushAsync(new NotificationsListPage(GlobalVar.GlobalUserCardID));
        }
        private void TapMenuHome_Tapped(object sender, EventArgs e)
        {
            // Clearing the global card ID and replacing the whole main page drops this page and
            // its navigation stack, so the user starts again from HomePage inside a new master
            // page.
            GlobalVar.GlobalUserCardID = null;
            MasterPage rootPage = new MasterPage();
            Application.Current.MainPage = rootPage;
            rootPage.Detail = new NavigationPage(new HomePage());
        }

        private void TapCardDiscount_Tapped(object sender, EventArgs e)
        {
            // Only hides the popup; its labels keep the last code until the next fetch overwrites
            // them.
            popupCardDiscount.IsVisible = false;
        }
        private void TapOffers_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new OffersListPage(StrUserCardID));
        }

        private void TapFeedbacks_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new SurveyListPage());
        }

        private void TapHelpDesk_Tapped(object sender, EventArgs e)
        {
            // Does nothing while the number is empty or the dashboard has not loaded yet.
            if (!String.IsNullOrEmpty(StrHelpDeskNumber))
            {
                try
                {
                    PhoneDialer.Open(StrHelpDeskNumber);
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
    }
}
