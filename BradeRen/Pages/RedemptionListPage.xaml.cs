/*
 * Loads the redeemed vouchers for one card ID and fills the voucher list, banner carousel, card
 * details and message badge from the first object of the reply. The constructor lays out the page,
 * stores the card ID and starts the load without awaiting it, so the page shows before the data
 * arrives. The load also fills one shared parameter object. Selecting a voucher adds its
 * redemption number to that object and passes it to the detail page. The menu taps open
 * notifications or replace the app's main page with a new home page.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BradeRen.Services;
using BradeRen.Models;
using BradeRen.Helpers;

namespace BradeRen.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RedemptionListPage : ContentPage
    {
        ApiService apiSerivce = new ApiService();
        MembershipCard membershipCard;
        List<TopBanners> topBannersList;
        List<MemberRedemptionList> redemptionsList;
        /// <summary>
        /// One instance is reused for every detail page opened from this list. Its device, token,
        /// user and card fields are set only after a successful load, and each selection overwrites
        /// the redemption number.
        /// </summary>
        MemberViewRedemptionPara viewRedemptionPagePara = new MemberViewRedemptionPara();
        string FooterOpenURL;
        string strUserCardID;

        public RedemptionListPage(string userCardID)
        {
            InitializeComponent();
            SetPageUI();

            strUserCardID = userCardID;
            // This is an async void call. Its failures are caught inside the method, so none reach
            // the constructor.
            UpdateRedemptionListData(userCardID);
        }
        private void SetPageUI()
        {
            //for tablet iphone..
            if (Device.Idiom == TargetIdiom.Tablet && GlobalVar.GlobalDevideScreenWidth > 720)
            {
                StackLayoutNavigation.WidthRequest = 720;
                gridColumn0.Width = new GridLength(1, GridUnitType.Star);
                gridColumn1.Width = new GridLength(720);
                gridColumn2.Width = new GridLength(1, GridUnitType.Star);
            }
        }
        private async void UpdateRedemptionListData(string userCardID)
        {
            List<MemberRedeemedVouchersReturnObject> redemptionReturn = new List<MemberRedeemedVouchersReturnObject>();
            List<MembershipCard> membershipCardList = new List<MembershipCard>();

            try
            {
                // A missing preference key sends an empty string.
                MemberRedeemedVouchersPara MemberRedemption = new MemberRedeemedVouchersPara()
                {
                    VCharDeviceID = Preferences.Get("AppUniqueID", ""),
                    VCharTokenID = Preferences.Get("TokenID", ""),
                    VCharUserID = Preferences.Get("UserID", ""),
                    VCharUserCardID = userCardID,
                };

                var apiCallResult = await apiSerivce.GetRedemptionsList(MemberRedemption);

                //*********http connection failed
                if (apiCallResult.StatusCode != 200)
                {
                    await DisplayAlert("Oops!", "Connection Failed", "Close");
                    return;
                }

                redemptionReturn = apiCallResult.ReturnObject;
                //*********data not found
                if (redemptionReturn == null)
                {
                    await DisplayAlert("Oops!", "Data Not Found", "Close");
                    return;
                }

                //**************** display returned values
                LblNavigationTitle.Text = redemptionReturn.FirstOrDefault().ScreenTitle != null ? redemptionReturn.FirstOrDefault().ScreenTitle : "";
                // An empty reply list passes the null check but has no first element. The title
                // lookup above then throws, and the general catch reports it as a connection
                // failure.
                membershipCardList = redemptionReturn.First().MemberCards?.ToList();
                topBannersList = redemptionReturn.First().TopBannersList?.ToList();

                if (redemptionReturn.First().Redemptions != null)
                {
                    redemptionsList = redemptionReturn.First().Redemptions.ToList();
                }

                if (topBannersList != null)
                {
                    UpdateCarouselImages(topBannersList);
                }

                if (membershipCardList != null)
                {
                    //get the first value 
                    membershipCard = membershipCardList.FirstOrDefault();

                    FooterOpenURL = membershipCardList.FirstOrDefault().PrgRunByImgURL != null ? membershipCardList.FirstOrDefault().PrgRunByImgURL : "";
                    LblCardNo.Text = membershipCard.CardNo != null ? membershipCard.CardNo : "";
                    LblCardExpiry.Text = membershipCard.CardExpiry != null ? membershipCard.CardExpiry : "";
                    ImgFooterBanner.Source = membershipCard.PrgRunByImgURL != null ? membershipCard.PrgRunByImgURL : "";

                    // Only "0" or an empty string hides the badge. A null count takes the else
                    // branch and shows the badge with no text, while "3" shows the badge reading
                    // 3.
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

                if (redemptionsList != null)
                {
                    LvVouchersList.ItemsSource = redemptionsList;
                }

                //*********copy value to be passed in new page
                viewRedemptionPagePara.VCharDeviceID = Preferences.Get("AppUniqueID", "");
                // The token and user ID for the detail page come from the reply. The device ID is
                // read from preferences.
                viewRedemptionPagePara.VCharTokenID = redemptionReturn.FirstOrDefault().TokenID != null ? redemptionReturn.FirstOrDefault().TokenID : "";
                viewRedemptionPagePara.VCharUserID = redemptionReturn.FirstOrDefault().UserID != null ? redemptionReturn.FirstOrDefault().UserID : "";
                // This is empty when the reply has no cards.
                viewRedemptionPagePara.VCharUserCardID = membershipCard?.UserCardID != null ? membershipCard.UserCardID : "";

            }
            catch (ArgumentNullException)
            {
                // Both catches show the same message, so a null-argument failure looks the same to
                // the user as any other error.
                ValidationHelper.ShowErrorMsg("Connection Failed");
            }
            catch (Exception)
            {
                ValidationHelper.ShowErrorMsg("Connection Failed");
            }

        }
        private void UpdateCarouselImages(List<TopBanners> topBannersList)
        {
            //carouse binding
            TheCarousel.ItemsSource = topBannersList;

            //autoslide the images
            Device.StartTimer(TimeSpan.FromSeconds(5), () =>
            {
                // The timer steps through the banners and wraps to the start. With 3 banners,
                // position 2 becomes (2+1)%3 = 0. Math.Max keeps the divisor at least 1.
                TheCarousel.Position = (TheCarousel.Position + 1) % Math.Max(topBannersList.Count, 1);
                // The timer keeps firing while the page is attached. Once the page leaves the
                // navigation stack its Parent is null and the timer stops.
                return Parent != null; // Return true to repeat the timer, false to stop
            });
        }
        private void LvVouchersList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e == null || e.SelectedItem == null)
            {
                return;
            }
            var redemption = e.SelectedItem as MemberRedemptionList;
            // Clearing the selection lets the same row be tapped again. It also raises this
            // handler again with a null item, which the guard above ignores.
            LvVouchersList.SelectedItem = null;

            ///****pass the redemption number
            viewRedemptionPagePara.VCharRedemptionNumber = redemption.RedemptionNumber;

            Navigation.PushAsync(new RedemptionDetailPage(viewRedemptionPagePara));
        }
        private void TapMenuNotifications_Tapped(object sender, EventArgs e)
        {
            // This uses the global card ID, not the ID this page was created with.
            Navigation.PushAsync(new NotificationsListPage(GlobalVar.GlobalUserCardID));
        }
        private void TapMenuHome_Tapped(object sender, EventArgs e)
        {
            // The global card ID is cleared and the whole navigation stack is replaced by a new
            // master page with home as its detail.
            GlobalVar.GlobalUserCardID = null;

            var _master = new MasterPage();
            Application.Current.MainPage = _master;
            _master.Detail = new NavigationPage(new HomePage());
        }
    }
}
