/*
 * Loads and shows the reservation history of one membership card. The constructor lays out the
 * page and then starts an async load that does not block it. The load sends the device, token and
 * user IDs from Preferences with the card ID to ApiService.GetReservationsList. It then fills the
 * title, the card labels, the message badge, the banner carousel and the list from the first
 * returned entry. Failed calls are shown as alerts and exceptions as "Connection Failed", leaving
 * the page as it was.
 */
using System;
using System.Collections.Generic;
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
    public partial class ReservationsHistoryPage : ContentPage
    {
        private ApiService apiSerivce = new ApiService();
        /// <summary>
        /// Set from the first card of the response and read only inside the load.
        /// </summary>
        private MembershipCard membershipCard;
        /// <summary>
        /// The lists of the response's first entry; reservationsList stays null when the response
        /// has no history list.
        /// </summary>
        private List<TopBanners> topBannersList;
        private List<MemberReservationsHistoryList> reservationsList;

        public ReservationsHistoryPage()
        {
            InitializeComponent();
            SetPageUI();

            // UpdateReservationsListData is async void, so the constructor returns before the data
            // arrives and the page shows its XAML defaults until then; its exceptions are caught
            // inside it.
            UpdateReservationsListData(GlobalVar.GlobalUserCardID);
        }

        private void SetPageUI()
        {
            // On a tablet wider than 720, the middle column is fixed at 720 and the two star
            // columns split what is left equally: with a width of 1024 each gets 152.
            if (Device.Idiom == TargetIdiom.Tablet && GlobalVar.GlobalDevideScreenWidth > 720)
            {
                StackLayoutNavigation.WidthRequest = 720;
                gridColumn0.Width = new GridLength(1, GridUnitType.Star);
                gridColumn1.Width = new GridLength(720);
                gridColumn2.Width = new GridLength(1, GridUnitType.Star);
            }
        }

        private async void UpdateReservationsListData(string userCardID)
        {
            try
            {
                MemberReservationsHistoryPara memberReservationsHistoryPara = new MemberReservationsHistoryPara();
                // Missing preferences are sent as empty strings rather than stopping the call.
                memberReservationsHistoryPara.VCharDeviceID = Preferences.Get("AppUniqueID", "");
                memberReservationsHistoryPara.VCharTokenID = Preferences.Get("TokenID", "");
                memberReservationsHistoryPara.VCharUserID = Preferences.Get("UserID", "");
                memberReservationsHistoryPara.VCharUserCardID = userCardID;

                var res = await apiSerivce.GetReservationsList(memberReservationsHistoryPara);

                // A null result counts as a connection failure; any status other than 200 shows
                // the server's own ErrorMessage.
                if (res == null)
                {
                    await DisplayAlert("Oops!", "Connection Failed", "Close");
                    return;
                }

                if (res.StatusCode != 200)
                {
                    await DisplayAlert("Oops!", res.ErrorMessage, "Close");
                    return;
                }

                var rList = res.ReturnObject;

                // An empty result stops the load before any label, carousel or list is touched.
                if (rList == null || rList.Count == 0)
                {
                    await DisplayAlert("Oops!", "Data Not Found", "Close");
                    return;
                }

                // Only the first entry is used; it exists because the empty case returned above.
                LblNavigationTitle.Text = rList.FirstOrDefault().ScreenTitle ?? "";

                // A null MemberCards gives null here, and the card section below is then skipped.
                var membershipCards = rList.First().MemberCards?.ToList();

                topBannersList = rList.First().TopBannersList?.ToList();

                if (rList.First().ReservationsHistoryList != null)
                {
                    reservationsList = rList.First().ReservationsHistoryList.ToList();
                }

                if (topBannersList != null)
                {
                    UpdateCarouselImages(topBannersList);
                }

                if (membershipCards != null && membershipCards.Count > 0)
                {
                    membershipCard = membershipCards.FirstOrDefault();
                    LblCardNo.Text = membershipCard.CardNo ?? "";
                    LblCardExpiry.Text = membershipCard.CardExpiry ?? "";
                    ImgFooterBanner.Source = membershipCard.PrgRunByImgURL ?? "";

                    // "0" or "" hides the badge; any other value, null included, shows the badge
                    // with that value as its text.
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

                if (reservationsList != null)
                {
                    LvReservationsList.ItemsSource = reservationsList;
                }
            }
            catch (ArgumentNullException)
            {
                // Any exception, including one thrown by a UI update after the await, ends the
                // load here; labels already set keep their new values.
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

            // Every 5 seconds the carousel moves one banner on and wraps: with 3 banners it goes
            // 0, 1, 2, 0. The count check keeps an empty list from a modulo by zero.
            Device.StartTimer(TimeSpan.FromSeconds(5), () =>
            {
                if (topBannersList.Count > 0)
                {
                    TheCarousel.Position = (TheCarousel.Position + 1) % topBannersList.Count;
                }
                // Returning false stops Device.StartTimer, so the timer runs only while the page
                // has a Parent.
                return Parent != null;
            });
        }

        private void TapMenuNotifications_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new NotificationsListPage(GlobalVar.GlobalUserCardID));
        }

        private void TapMenuHome_Tapped(object sender, EventArgs e)
        {
            // The card ID is cleared before any new page is built, so MasterPage and HomePage
            // start with no selected card.
            GlobalVar.GlobalUserCardID = null;

            MasterPage masterPage = new MasterPage();
            Application.Current.MainPage = masterPage;
            masterPage.Detail = new NavigationPage(new HomePage());
        }
    }
}
