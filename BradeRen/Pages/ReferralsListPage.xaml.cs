/*
 * Shows a member's referrals. The constructor sizes the layout and starts an asynchronous load
 * that builds a request from stored preferences and the current card ID. The load fills the title,
 * card details, banner carousel, message badge and referral list from the first returned item. It
 * also keeps the card and banners in fields so the add-referral button can pass them on. Tap
 * handlers open the notifications page or return home.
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
    public partial class ReferralsListPage : ContentPage
    {
        private ApiService apiSerivce = new ApiService();
        /// <summary>
        /// Set from the first returned card. It stays null until the load finishes, or if no card
        /// comes back, and is then handed to the add-referral page as is.
        /// </summary>
        MembershipCard membershipCard;
        List<TopBanners> topBannersList;
        List<MemberAllReferralsList> referralsList;
        String FooterOpenURL;

        public ReferralsListPage()
        {
            InitializeComponent();
            SetPageUI();
            // The load is async void, so the constructor returns before any data arrives and the
            // controls fill in later.
            UpdateReferralsListData(GlobalVar.GlobalUserCardID);
        }

        private void SetPageUI()
        {
            // The width is capped at 720 only on tablets wider than 720. Phones and narrower
            // tablets keep the layout's own width.
            if (Device.Idiom == TargetIdiom.Tablet && GlobalVar.GlobalDevideScreenWidth > 720)
            {
                PageAbsoluteLayout.WidthRequest = 720;
                StackLayoutNavigation.WidthRequest = 720;
            }
        }

        private async void UpdateReferralsListData(String userCardID)
        {
            try
            {
                MemberReferralsListPara request = new MemberReferralsListPara();
                // Each missing preference is sent as an empty string.
                request.VCharDeviceID = Preferences.Get("AppUniqueID", "");
                request.VCharTokenID = Preferences.Get("TokenID", "");
                request.VCharUserID = Preferences.Get("UserID", "");
                request.VCharUserCardID = userCardID;

                var apiResponse = await apiSerivce.GetReferralsList(request);
                // A non-200 status shows an alert and stops, leaving every control unchanged.
                if (apiResponse.StatusCode != 200) { await DisplayAlert("Oops!", "Connection Failed", "Close"); return; }
                var apiData = apiResponse.ReturnObject;
                if (apiData == null || apiData.Count == 0) { await DisplayAlert("Oops!", "Data Not Found", "Close"); return; }
                
                // Only the first item of the response is used, here and for the sections below.
                this.LblNavigationTitle.Text = apiData.FirstOrDefault().ScreenTitle ?? "";

                var memberCards = apiData.First().MemberCards?.ToList();
                this.topBannersList = apiData.First().TopBannersList?.ToList();
                if (apiData.First().Vouchers != null)
                {
                    this.referralsList = apiData.First().Vouchers.ToList();
                }

                if(topBannersList != null)
                {
                    UpdateCarouselImages(topBannersList);
                }
                if (memberCards != null && memberCards.Count > 0)
                {
                    membershipCard = memberCards.FirstOrDefault();
                    FooterOpenURL = memberCards.FirstOrDefault().PrgRunByImgURL ?? "";
                    this.LblCardNo.Text = membershipCard.CardNo ?? ""; ;
                    this.LblCardExpiry.Text = membershipCard.CardExpiry ?? "";
                    this.ImgFooterBanner.Source = membershipCard.PrgRunByImgURL ?? "";
                    // The badge is hidden for "0" or an empty string. Any other value, such as
                    // "3", is shown as the badge text.
                    if (membershipCard.NewMessages == "0" || membershipCard.NewMessages == "")
                    {
                        this.FrmMenuNotification.IsVisible = false;
                    }
                    else
                    {
                        this.FrmMenuNotification.IsVisible = true;
                        this.LblMenuNotifications.Text = membershipCard.NewMessages;
                    }
                }
                // The list keeps its earlier source when the response has no vouchers.
                if (referralsList != null)
                {
                    this.LvReferralsList.ItemsSource = referralsList;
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

        private void UpdateCarouselImages(List<TopBanners> topBannersList)
        {
            this.TheCarousel.ItemsSource = topBannersList;
            // Every five seconds the carousel advances and wraps. With 3 banners, position 2
            // becomes (2+1)%3 = 0.
            Device.StartTimer(TimeSpan.FromSeconds(5), () =>
            {
                if (topBannersList.Count > 0)
                {
                    TheCarousel.Position = (TheCarousel.Position + 1) % topBannersList.Count;
                }
                // Returning false once the page has no parent stops the timer.
                return Parent != null;
            });
        }

        private void BtnAddReferral_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new ReferralsAddPage(membershipCard, topBannersList));
        }

        private void TapMenuNotifications_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new NotificationsListPage(GlobalVar.GlobalUserCardID));
        }

        private void TapMenuHome_Tapped(object sender, EventArgs e)
        {
            // The card ID is cleared before the main page is rebuilt with a fresh home page.
            GlobalVar.GlobalUserCardID = null;
            MasterPage mp = new MasterPage();
            Application.Current.MainPage = mp;
            mp.Detail = new NavigationPage(new HomePage());
        }

        private void LvReferralsList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e == null || e.SelectedItem == null)
            {
                return;
            }

            // Clearing the selection removes the highlight and lets the same row raise the event
            // again.
            LvReferralsList.SelectedItem = null;
        }
    }
}
