/*
 * Shows one redemption fetched from the API when the page is built, filling card, voucher and
 * redemption labels and two HTML web views. The page lets the user switch between those views,
 * cancel the redemption, or go to notifications or home. The constructor keeps its parameter
 * object, and the cancel handler reuses it, so the fetch and the cancel use the same device,
 * token, user, card and redemption number. The cancel and home handlers both replace
 * Application.Current.MainPage with a new MasterPage after setting GlobalVar.GlobalUserCardID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Essentials;

using BradeRen.Helpers;
using BradeRen.Services;
using BradeRen.Models;

namespace BradeRen.Pages
{
    public partial class RedemptionDetailPage : ContentPage
    {
        /// <summary>
        /// One API client serves both the detail fetch and the cancel request.
        /// </summary>
        ApiService apiSerivce = new ApiService();
        /// <summary>
        /// This default instance is replaced in the constructor before any handler reads it.
        /// </summary>
        MemberViewRedemptionPara redemptionDetailPagePara = new MemberViewRedemptionPara();

        public RedemptionDetailPage(MemberViewRedemptionPara PagePara)
        {
            InitializeComponent();
            SetPageUI();

            // Kept so BtnCancel_Clicked can build its cancel request from the same identity fields
            // and redemption number.
            redemptionDetailPagePara = PagePara;
            // The method is async void, so the constructor returns before any data arrives and the
            // labels fill in later.
            ViewRedemptionDetailData(redemptionDetailPagePara);
        }

        void SetPageUI()
        {
            // On tablets wider than 720, content sits in a fixed 720 middle column, and the two
            // star columns share the leftover width equally, one on each side.
            if (Device.Idiom == TargetIdiom.Tablet && GlobalVar.GlobalDevideScreenWidth > 720)
            {
                StackLayoutNavigation.WidthRequest = 720;
                gridColumn0.Width = new GridLength(1, GridUnitType.Star);
                gridColumn1.Width = new GridLength(720);
                gridColumn2.Width = new GridLength(1, GridUnitType.Star);
            }
        }

        async void ViewRedemptionDetailData(MemberViewRedemptionPara PagePara)
        {
            try
            {
                var objMemberViewRedemption = await apiSerivce.GetRedemptionDetails(PagePara);

                // A null response is treated as a connection failure rather than a server error.
                if (objMemberViewRedemption == null)
                {
                    await DisplayAlert("Oops!", "Connection Failed", "Close");
                    return;
                }

                // Any status other than 200 shows the server's own error message.
                if (objMemberViewRedemption.StatusCode != 200)
                {
                    await DisplayAlert("Oops!", objMemberViewRedemption.ErrorMessage, "Close");
                    return;
                }

                List<MemberViewRedemptionReturnObject> objMemberViewRedemptionData = objMemberViewRedemption.ReturnObject;
                if (objMemberViewRedemptionData == null)
                {
                    await DisplayAlert("Oops!", "Data Not Found", "Close");
                    return;
                }

                // Only the first element is read; an empty list gives null here, and the next line
                // then throws into the general catch, showing "Connection Failed".
                MemberViewRedemptionReturnObject objMemberViewRedemptionDataFirst = objMemberViewRedemptionData.FirstOrDefault();
                LblNavigationTitle.Text = objMemberViewRedemptionDataFirst.ScreenTitle ?? "";

                // Each section is optional: a null collection skips its block and leaves those
                // controls as the XAML set them.
                List<MembershipCard> lstMembershipCard = objMemberViewRedemptionDataFirst.MemberCards?.ToList();
                List<MemberViewVoucherList> lstMemberViewVoucher = objMemberViewRedemptionDataFirst.Voucher?.ToList();
                List<MemberViewRedemptionList> lstRedemption = objMemberViewRedemptionDataFirst.Redemption?.ToList();

                if (lstMembershipCard != null)
                {
                    MembershipCard objMembershipCard = lstMembershipCard.FirstOrDefault();
                    LblCardNo.Text = objMembershipCard.CardNo ?? "";
                    LblCardExpiry.Text = objMembershipCard.CardExpiry ?? "";
                    ImgFooterBanner.Source = objMembershipCard.PrgRunByImgURL ?? "";

                    // The badge hides only for "0" or an empty string; any other value, null
                    // included, shows the badge with that text.
                    if (objMembershipCard.NewMessages == "0" || objMembershipCard.NewMessages == "")
                    {
                        FrmMenuNotification.IsVisible = false;
                    }
                    else
                    {
                        FrmMenuNotification.IsVisible = true;
                        LblMenuNotifications.Text = objMembershipCard.NewMessages;
                    }
                }

                if (lstMemberViewVoucher != null)
                {
                    MemberViewVoucherList objMemberViewVoucher = lstMemberViewVoucher.FirstOrDefault();
                    LblVoucherNumber.Text = objMemberViewVoucher.VoucherNumber ?? "";
                    LblVoucherValidTill.Text = objMemberViewVoucher.VoucherExpiry ?? "";
                    ImgVoucher.Source = objMemberViewVoucher.VoucherImgURL ?? "";
                    // The voucher terms are given to the web view as a complete HTML string,
                    // unwrapped.
                    WebViewVoucherDetails.Source = new HtmlWebViewSource() { Html = objMemberViewVoucher.VoucherTChtml };
                }

                if (lstRedemption != null)
                {
                    MemberViewRedemptionList objMemberViewRedemptionObj = lstRedemption.FirstOrDefault();
                    LblRequestDate.Text = objMemberViewRedemptionObj.RequestDateTime ?? "";
                    LblRedemptionStatus.Text = objMemberViewRedemptionObj.RedemptionStatus ?? "";
                    LblRedemptionNumber.Text = objMemberViewRedemptionObj.RedemptionNumber ?? "";
                    // The status check is an exact, case-sensitive match on "Used", which hides
                    // Cancel and blanks the OTP; every other status shows both.
                    if (objMemberViewRedemptionObj.RedemptionStatus == "Used")
                    {
                        BtnCancel.IsVisible = false;
                        LblRedemptionOTP.Text = "";
                    }
                    else
                    {
                        BtnCancel.IsVisible = true;
                        LblRedemptionOTP.Text = objMemberViewRedemptionObj.RedemptionOTP ?? "";
                    }
                    // The transaction fragment is wrapped in a minimal html/body shell before
                    // display.
                    WebViewRedemptionDetails.Source = new HtmlWebViewSource() { Html = "<html><head></head><body>"+ objMemberViewRedemptionObj.TransactionHTML + "</body></html>" };
                }
            }
            catch (ArgumentNullException)
            {
                // Both catches show the same message, so every exception here, parse or network,
                // reads as a connection failure.
                ValidationHelper.ShowErrorMsg("Connection Failed");
            }
            catch (Exception)
            {
                ValidationHelper.ShowErrorMsg("Connection Failed");
            }
        }

        async void BtnCancel_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Built from the constructor's stored parameters, so it cancels the redemption
                // this page was opened for.
                var para = new MemberRedemptionCancelPara()
                {
                    VCharDeviceID = redemptionDetailPagePara.VCharDeviceID,
                    VCharTokenID = redemptionDetailPagePara.VCharTokenID,
                    VCharUserID = redemptionDetailPagePara.VCharUserID,
                    VCharUserCardID = redemptionDetailPagePara.VCharUserCardID,
                    VCharRedemptionNumber = redemptionDetailPagePara.VCharRedemptionNumber
                };

                var objMemberRedemptionCancel = await apiSerivce.UpdateRedemptionCancel(para);

                if (objMemberRedemptionCancel == null)
                {
                    await DisplayAlert("Oops!", "Connection Failed", "Close");
                    return;
                }

                if (objMemberRedemptionCancel.StatusCode != 200)
                {
                    await DisplayAlert("Oops!", objMemberRedemptionCancel.ErrorMessage, "Close");
                    return;
                }

                // The return object's content is never read; it only has to be non-null for the
                // cancel to count as done.
                if (objMemberRedemptionCancel.ReturnObject == null)
                {
                    await DisplayAlert("Oops!", "Data Not Found", "Close");
                    return;
                }

                // Awaiting the alert makes the user dismiss it before the whole navigation stack
                // is replaced.
                await DisplayAlert("Done", "Voucher Redemption Cancelled", "Close");
                // The card ID is set so the dashboard built below shows this card; the later
                // assignment writes the same value again.
                GlobalVar.GlobalUserCardID = redemptionDetailPagePara.VCharUserCardID;
                MasterPage mstmPage = new MasterPage();
                Application.Current.MainPage = mstmPage;
                GlobalVar.GlobalUserCardID = redemptionDetailPagePara.VCharUserCardID;
                mstmPage.Detail = new NavigationPage(new CardDashbordPage());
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

        void BtnRedemptions_Clicked(object sender, EventArgs e)
        {
            // The cast expects both resource keys to exist and hold Color values; the pair of
            // buttons acts as a two-way tab.
            BtnRedemptions.BackgroundColor = (Color)Application.Current.Resources["ButtonBackgroundColor"];
            BtnVouchers.BackgroundColor = (Color)Application.Current.Resources["AltButtonBackgroundColor"];

            // Only one web view is visible at a time; the same swap runs in reverse in
            // BtnVouchers_Clicked.
            WebViewVoucherDetails.IsVisible = false;
            WebViewRedemptionDetails.IsVisible = true;

        }

        void BtnVouchers_Clicked(object sender, EventArgs e)
        {
            BtnVouchers.BackgroundColor = (Color)Application.Current.Resources["ButtonBackgroundColor"];
            BtnRedemptions.BackgroundColor = (Color)Application.Current.Resources["AltButtonBackgroundColor"];

            WebViewVoucherDetails.IsVisible = true;
            WebViewRedemptionDetails.IsVisible = false;
        }

        void TapMenuNotifications_Tapped(object sender, EventArgs e)
        {
            // The push is not awaited, and the page reads whichever card ID was last stored
            // globally.
            Navigation.PushAsync(new NotificationsListPage(GlobalVar.GlobalUserCardID));
        }

        void TapMenuHome_Tapped(object sender, EventArgs e)
        {
            // The card ID is cleared so the fresh home page starts with no card selected.
            GlobalVar.GlobalUserCardID = null;
            MasterPage mstmPage = new MasterPage();
            Application.Current.MainPage = mstmPage;
            mstmPage.Detail = new NavigationPage(new HomePage());
        }
    }
}
