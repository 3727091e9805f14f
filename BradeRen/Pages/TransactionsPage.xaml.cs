/*
 * Shows the transactions screen for the card ID held in GlobalVar. The constructor adjusts the
 * layout and then starts the async load without awaiting it, so the constructor returns before the
 * data arrives. The load reads device and user values from Preferences, calls the API, and fills
 * the title, card labels, notification badge, banner carousel and transaction list from the first
 * returned object. The carousel then advances itself on a timer, and the menu taps either open
 * notifications or reset to a new home page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BradeRen.Services;
using BradeRen.Helpers;
using BradeRen.Models;
using Xamarin.Essentials;

namespace BradeRen.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransactionsPage : ContentPage
    {
        ApiService apiSerivce = new ApiService();
        MembershipCard membershipCard;
        List<TopBanners> topBannersList;
        List<MemberTransactionsList> transactionsList;
        /// <summary>
        /// Set to the first card's PrgRunByImgURL, with an empty string when that URL is null.
        /// </summary>
        string FooterOpenURL;

        public TransactionsPage()
        {
            InitializeComponent();
            SetPageUI();
            UpdateTransactionsListData(GlobalVar.GlobalUserCardID);
        }

        void SetPageUI()
        {
            // On tablets wider than 720, the middle column is fixed at 720 and the two star
            // columns split the rest. For example, a width of 1000 leaves 140 on each side.
            if (Device.Idiom == TargetIdiom.Tablet && GlobalVar.GlobalDevideScreenWidth > 720)
            {
                StackLayoutNavigation.WidthRequest = 720;
                gridColumn0.Width = new GridLength(1, GridUnitType.Star);
                gridColumn1.Width = new GridLength(720);
                gridColumn2.Width = new GridLength(1, GridUnitType.Star);
            }
        }

        async void UpdateTransactionsListData(string userCardID)
        {
            try
            {
                MemberTransactionsPara memberTransactionsPara = new MemberTransactionsPara();
                // Each missing preference key is sent as an empty string.
                memberTransactionsPara.VCharDeviceID = Preferences.Get("AppUniqueID", "");
                memberTransactionsPara.VCharTokenID = Preferences.Get("TokenID", "");
                memberTransactionsPara.VCharUserID = Preferences.Get("UserID", "");
                memberTransactionsPara.VCharUserCardID = userCardID;

                MemberTransactions res = await apiSerivce.GetTransactionsList(memberTransactionsPara);

                // A null response stops the method before any label, list or carousel is touched.
                if (res == null)
                {
                    await DisplayAlert("Oops!", "Connection Failed", "Close");
                    return;
                }

                if (res.StatusCode == 200)
                {
                    List<MemberTransactionsReturnObject> data = res.ReturnObject;

                    if (data == null || data.Count == 0)
                    {
                        await DisplayAlert("Oops!", "Data Not Found", "Close");
                        return;
                    }

                    // Only the first return object supplies the title, cards, banners and
                    // transactions.
                    LblNavigationTitle.Text = data.FirstOrDefault().ScreenTitle == null ? "" : data.FirstOrDefault().ScreenTitle;

                    List<MembershipCard> membershipCardList = data.First().MemberCards?.ToList();
                    topBannersList = data.First().TopBannersList?.ToList();

                    // When Transactions is null, the field keeps its earlier value, and the list
                    // is bound below only if that value is non-null.
                    if (data.First().Transactions != null)
                    {
                        transactionsList = data.First().Transactions.ToList();
                    }

                    if (topBannersList != null)
                    {
                        UpdateCarouselImages(topBannersList);
                    }

                    if (membershipCardList != null && membershipCardList.Count > 0)
                    {
                        membershipCard = membershipCardList.FirstOrDefault();
                        FooterOpenURL = membershipCardList.FirstOrDefault().PrgRunByImgURL == null ? "" : membershipCardList.FirstOrDefault().PrgRunByImgURL;
                        LblCardNo.Text = membershipCard.CardNo == null ? "" : membershipCard.CardNo;
                        LblCardExpiry.Text = membershipCard.CardExpiry == null ? "" : membershipCard.CardExpiry;
                        ImgFooterBanner.Source = membershipCard.PrgRunByImgURL == null ? "" : membershipCard.PrgRunByImgURL;

                        // The badge is hidden only for "0" or an empty string; any other value,
                        // such as "3", is shown as its text.
                        if (membershipCard.NewMessages == "0" || membershipCard.NewMessages == "")
                        {
                            FrmMenuNotification.IsVisible = false;
                        }
                        else
                        {
                            FrmMenuNotification.IsVisible = true;

                            LblMenuNotifications.Text = membershipCard.NewMessages;
                        }
                    }

                    if (transactionsList != null)
                    {
                        LvTransactionsList.ItemsSource = transactionsList;
                    }
                }
                else
                {
                    // Any status other than 200 shows the server's ErrorMessage.
                    await DisplayAlert("Oops!", res.ErrorMessage, "Close");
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

        //To Update Top Banners - Carousel
        private void UpdateCarouselImages(List<TopBanners> topBannersList)
        {
            TheCarousel.ItemsSource = topBannersList;

            // Every 5 seconds the position moves on by one and wraps, so with 3 banners position 2
            // goes to 0. With no banners it stays at 0.
            Device.StartTimer(TimeSpan.FromSeconds(5), () =>
            {
                TheCarousel.Position = topBannersList.Count > 0 ? (TheCarousel.Position + 1) % topBannersList.Count : 0;

                // Returning false stops the timer once the page has no Parent.
                return Parent != null;
            });
        }

        private void TapMenuNotifications_Tapped(object sender, EventArgs e)
        {
            // Pushes the notifications page for the current global card onto this navigation
            // stack.
            Navigation.PushAsync(new NotificationsListPage(GlobalVar.GlobalUserCardID));
        }

        private void TapMenuHome_Tapped(object sender, EventArgs e)
        {
            // Clears the selected card, then replaces the whole main page with a new MasterPage
            // whose Detail is a fresh navigation stack starting at HomePage.
            GlobalVar.GlobalUserCardID = null;
            MasterPage masterPage = new MasterPage();
            Application.Current.MainPage = masterPage;
            masterPage.Detail = new NavigationPage(new HomePage());
        }
    }
}
