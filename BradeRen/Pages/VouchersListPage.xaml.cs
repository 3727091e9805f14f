/*
 * Shows the vouchers for one membership card. The constructor sizes the layout, then starts an
 * async load that requests the vouchers with stored device, token and user IDs. The load fills the
 * title, the banner carousel, the card details, the notification badge and the voucher list. It
 * also fills a shared parameter object, which the selection handler completes with a voucher
 * number before opening the details page. Failures show an alert or an error message and leave the
 * page unfilled.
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
    public partial class VouchersListPage : ContentPage
    {
        /// <summary>
        /// One service instance handles every request this page makes.
        /// </summary>
        ApiService apiSerivce = new ApiService();

        MembershipCard membershipCard = null;
        List<TopBanners> topBannersList = null;
        List<MemberVouchersList> vouchersList = null;
        /// <summary>
        /// Shared across taps: each selection overwrites only VCharVoucherNumber and passes this
        /// same instance to the details page.
        /// </summary>
        MemberViewVoucherPara vouchersDetailsPagePara = new MemberViewVoucherPara();
        string FooterOpenURL = null;

        /// <summary>
        /// The load is async void, so the constructor returns and the page appears before any data
        /// arrives, and load errors are caught inside that method.
        /// </summary>
        public VouchersListPage(string userCardID)
        {
            InitializeComponent();

            // UI INITIATION
            SetPageUI();

            // POULATE DATAS
            UpdateVouchersListData(userCardID);
        }

        private void SetPageUI()
        {
            // Tablets wider than 720 get a 720-wide centre column, and the two star columns share
            // the rest as margins; a width of 1024 leaves 152 on each side. Phones and narrower
            // tablets keep the XAML layout.
            if (Device.Idiom == TargetIdiom.Tablet && GlobalVar.GlobalDevideScreenWidth > 720)
            {
                // MAIN STACK LAYOUT - CENTER
                StackLayoutNavigation.WidthRequest = 720;

                // MENU GRID - LEFT + CENTER + RIGHT
                gridColumn0.Width = new GridLength(1, GridUnitType.Star);
                gridColumn1.Width = new GridLength(720);
                gridColumn2.Width = new GridLength(1, GridUnitType.Star);
            }
        }

        async void UpdateVouchersListData(string userCardID)
        {
            try
            {
                List<MemberVouchersReturnObject> vouchersListData = new List<MemberVouchersReturnObject>();
                List<MembershipCard> membershipCardList = new List<MembershipCard>();

                // PARA
                MemberVouchersPara vouchersListPara = new MemberVouchersPara();
                // A missing preference key yields an empty string, not null.
                vouchersListPara.VCharDeviceID = Preferences.Get("AppUniqueID", "");
                vouchersListPara.VCharTokenID = Preferences.Get("TokenID", "");
                vouchersListPara.VCharUserID = Preferences.Get("UserID", "");
                vouchersListPara.VCharUserCardID = userCardID;

                // CONNECT to API
                MemberVouchers vouchersListObject = await apiSerivce.GetVouchersList(vouchersListPara);

                // CONNECT SERVER FAILED
                if (vouchersListObject == null)
                {
                    await DisplayAlert("Oops!", "Connection Failed", "Close");
                    return;
                }

                // API EXCEPTION
                if (vouchersListObject.StatusCode != 200)
                {
                    await DisplayAlert("Oops!", vouchersListObject.ErrorMessage, "Close");
                    return;
                }

                vouchersListData = vouchersListObject.ReturnObject;

                // PARSE JSON FAILED
                if (vouchersListData == null || vouchersListData.Count == 0)
                {
                    await DisplayAlert("Oops!", "Data Not Found", "Close");
                    return;
                }

                // POPULATE DATAS
                LblNavigationTitle.Text = vouchersListData.FirstOrDefault().ScreenTitle ?? "";
                // The null-conditional ToList leaves a missing section as null, and the checks
                // below treat null as nothing to show.
                membershipCardList = vouchersListData.First().MemberCards?.ToList();
                topBannersList = vouchersListData.First().TopBannersList?.ToList();
                vouchersList = vouchersListData.First().Vouchers?.ToList();

                // MEMBER CARD WITH CAROUSELVIEW
                if (topBannersList != null)
                {
                    UpdateCarouselImages(topBannersList);
                }

                if (membershipCardList != null && membershipCardList.Count > 0)
                {
                    // Only the first card is used for the labels, the footer image and the
                    // parameters built below.
                    membershipCard = membershipCardList.FirstOrDefault();
                    FooterOpenURL = membershipCardList.FirstOrDefault().PrgRunByImgURL ?? "";

                    LblCardNo.Text = membershipCard.CardNo ?? "";
                    LblCardExpiry.Text = membershipCard.CardExpiry ?? "";
                    ImgFooterBanner.Source = membershipCard.PrgRunByImgURL ?? "";

                    // NOTIFICATIONS MENU UI
                    if (membershipCard.NewMessages == "0" || membershipCard.NewMessages == "")
                    {
                        // HIDE MENU NOTIFICATIONS
                        FrmMenuNotification.IsVisible = false;
                    }

                    else
                    {
                        // SHOW MENU NOTIFICATIONS
                        FrmMenuNotification.IsVisible = true;
                        // Any value other than "0" or empty shows the badge, including null, which
                        // leaves the label text null.
                        LblMenuNotifications.Text = membershipCard.NewMessages;
                    }
                }


                // VOUCHERS LIST DATA
                if (vouchersList != null)
                {
                    LvVouchersList.ItemsSource = vouchersList;
                };

                // POPULATE PARA DATAS
                vouchersDetailsPagePara.VCharDeviceID = Preferences.Get("AppUniqueID", "");
                // Token and user ID come from the response, while the device ID comes from
                // Preferences; the card ID stays empty when no card was returned.
                vouchersDetailsPagePara.VCharTokenID = vouchersListData.FirstOrDefault().TokenID ?? "";
                vouchersDetailsPagePara.VCharUserID = vouchersListData.FirstOrDefault().UserID ?? "";
                vouchersDetailsPagePara.VCharUserCardID = membershipCard?.UserCardID ?? "";
            }

            // SERVER CONNECT TIMEOUT ERROR (NetworkError)
            catch (ArgumentNullException) // handle null parameter
            {
                ValidationHelper.ShowErrorMsg("Connection Failed");
            }

            // SERVER CONNECT TIMEOUT ERROR (NetworkError)
            catch (Exception)
            {
                // Any exception from the request or from filling the UI ends the load with one
                // generic message.
                ValidationHelper.ShowErrorMsg("Connection Failed");
            }
        }

        // UPDATE CAROUSEL VIEW IMAGES
        private void UpdateCarouselImages(List<TopBanners> topBannersList)
        {
            TheCarousel.ItemsSource = topBannersList;

            // METHOD AUTO TRIGGER EVERY 5 SECONDS
            Device.StartTimer(TimeSpan.FromSeconds(5), () =>
            {
                // Moves one banner per tick and wraps after the last, so 3 banners go 0, 1, 2, 0;
                // an empty list stays at 0.
                TheCarousel.Position = topBannersList.Count > 0 ? (TheCarousel.Position + 1) % topBannersList.Count : 0;
                // The timer repeats while the page still has a parent and stops once the page is
                // removed.
                return Parent != null; // true = repeating
            });
        }

        // VOUCHERS LIST
        private void LvVouchersList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e == null || e.SelectedItem == null)
            {
                return;
            }

            MemberVouchersList selectedItem = e.SelectedItem as MemberVouchersList;
            // Clearing the selection lets the same voucher be tapped again; it raises this event
            // with a null item, which the guard above ignores.
            LvVouchersList.SelectedItem = null;

            vouchersDetailsPagePara.VCharVoucherNumber = selectedItem.VoucherNumber;
            Navigation.PushAsync(new VouchersDetailsPage(vouchersDetailsPagePara));
        }

        // MENU NOTIFICATION ICON - REDIRECT TO NOTIFICATIONS PAGE
        private void TapMenuNotifications_Tapped(object sender, EventArgs e)
        {
            // Uses the global card ID rather than the ID this page was opened with.
            Navigation.PushAsync(new NotificationsListPage(GlobalVar.GlobalUserCardID));
        }

        // HOME MENU - REDIRECT TO HOMEPAGE (MASTER)
        private void TapMenuHome_Tapped(object sender, EventArgs e)
        {
            // Clears the selected card, then replaces the whole main page, which drops the current
            // navigation stack so the home page starts fresh.
            GlobalVar.GlobalUserCardID = null;

            MasterPage loggedInPage = new MasterPage();
            Application.Current.MainPage = loggedInPage;
            loggedInPage.Detail = new NavigationPage(new HomePage());
        }
    }
}
