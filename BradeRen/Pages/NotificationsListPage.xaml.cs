/*
 * Shows the notifications for one member card. The constructor sizes the layout for wide tablets,
 * then fetches the list from the API using the stored device, token and user IDs plus the card ID.
 * Only the first returned record is used, and it fills the title, the banner carousel, the card
 * details, the footer image and the list. Choosing a row opens that message's detail page, and the
 * home tap replaces the whole main page.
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
    public partial class NotificationsListPage : ContentPage
    {
        private ApiService apiSerivce = new ApiService();
        private MembershipCard membershipCard;
        private List<TopBanners> topBannersList;
        private List<MemberNotificationsList> notificationsList;
        private MemberViewNotificationPara viewNotificationPagePara = new MemberViewNotificationPara();
        private string FooterOpenURL;
        public NotificationsListPage(string userCardID)
        {
            InitializeComponent();
            SetPageUI();

            // The load is async void, so the constructor returns before any data arrives, and
            // errors are caught inside the method rather than here.
            UpdateNotificationsListData(userCardID);
        }

        private void SetPageUI()
        {
            // Only tablets wider than 720 units get a fixed 720-wide middle column. The star
            // columns on each side split the rest, which centres the content; other devices keep
            // the XAML layout.
            if (Device.Idiom == TargetIdiom.Tablet && GlobalVar.GlobalDevideScreenWidth > 720)
            {
                StackLayoutNavigation.WidthRequest = 720;
                gridColumn0.Width = new GridLength(1, GridUnitType.Star);
                gridColumn1.Width = new GridLength(720);
                gridColumn2.Width = new GridLength(1, GridUnitType.Star);
            }
        }

        private async void UpdateNotificationsListData(string userCardID)
        {
            try
            {
                MemberNotificationsPara memberNotificationPara = new MemberNotificationsPara();
                memberNotificationPara.VCharDeviceID = Preferences.Get("AppUniqueID", "");
                memberNotificationPara.VCharTokenID = Preferences.Get("TokenID", "");
                memberNotificationPara.VCharUserID = Preferences.Get("UserID", "");
                memberNotificationPara.VCharUserCardID = userCardID;

                var res = await apiSerivce.GetNotificationsList(memberNotificationPara);

                // Any status other than 200 stops here, before the list, the card or the view
                // parameters are filled.
                if (res.StatusCode != 200)
                {
                    await DisplayAlert("Oops!", "Connection Failed", "Close");
                    return;
                }

                var rList = res.ReturnObject;

                if (rList == null || rList.Count == 0)
                {
                    await DisplayAlert("Oops!", "Data Not Found", "Close");
                    return;
                }

                // The title, cards, banners and notifications are all taken from the first record;
                // any further records are ignored.
                LblNavigationTitle.Text = rList.FirstOrDefault().ScreenTitle ?? "";
               
                var membershipCards = rList.First().MemberCards?.ToList();

                topBannersList = rList.First().TopBannersList?.ToList();

                if (rList.First().Notifications != null)
                {
                    notificationsList = rList.First().Notifications.ToList();
                }

                if (topBannersList != null)
                {
                    UpdateCarouselImages(topBannersList);
                }

                // The footer link and the footer image both come from the first card's
                // PrgRunByImgURL.
                if (membershipCards != null && membershipCards.Count > 0)
                {
                    membershipCard = membershipCards.FirstOrDefault();
                    FooterOpenURL = membershipCards.FirstOrDefault().PrgRunByImgURL ?? "";
                    LblCardNo.Text = membershipCard.CardNo ?? "";
                    LblCardExpiry.Text = membershipCard.CardExpiry ?? "";
                    ImgFooterBanner.Source = membershipCard.PrgRunByImgURL ?? "";
                }

                if (notificationsList != null)
                {
                    LvNotificationsList.ItemsSource = notificationsList;
                }

                // These parameters are filled only after a successful load. The message ID is
                // added later, when a row is selected.
                viewNotificationPagePara.VCharDeviceID = Preferences.Get("AppUniqueID", "");
                viewNotificationPagePara.VCharTokenID = Preferences.Get("TokenID", "");
                viewNotificationPagePara.VCharUserID = Preferences.Get("UserID", "");
                viewNotificationPagePara.VCharUserCardID = userCardID;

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

        private void UpdateCarouselImages(List<TopBanners> topBannersList)
        {
            TheCarousel.ItemsSource = topBannersList;

            // Every 5 seconds the carousel moves one step and wraps around, so 3 banners cycle
            // through 0, 1, 2, 0. Returning false once Parent is null stops the timer after the
            // page leaves the visual tree.
            Device.StartTimer(TimeSpan.FromSeconds(5), () =>
            {
                if (topBannersList.Count > 0)
                {
                    TheCarousel.Position = (TheCarousel.Position + 1) % topBannersList.Count;
                }
                return Parent != null;
            });
        }

        private void LvNotificationsList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e == null || e.SelectedItem == null)
            {
                return;
            }

            var mnList = e.SelectedItem as MemberNotificationsList;

            // Clearing the selection raises ItemSelected again with a null item, which the early
            // return above absorbs. It also lets the same row be chosen again later.
            LvNotificationsList.SelectedItem = null;

            viewNotificationPagePara.VCharMessageID = mnList.MessageID;

            Navigation.PushAsync(new NotificationsDetailPage(mnList.MessageID));
        }

        private void TapMenuHome_Tapped(object sender, EventArgs e)
        {
            // The card ID is cleared and a new MasterPage becomes the root, so the old navigation
            // stack is dropped and a fresh one starts at HomePage.
            GlobalVar.GlobalUserCardID = null;

            MasterPage masterPage = new MasterPage();
            Application.Current.MainPage = masterPage;
            masterPage.Detail = new NavigationPage(new HomePage());
        }
    }
}
