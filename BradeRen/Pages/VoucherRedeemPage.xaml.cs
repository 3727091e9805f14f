/*
 * Redeems one voucher at an outlet in two steps. The constructor fills the card and voucher labels
 * from the object handed in and stores the device, token, user, card and voucher identifiers in
 * redemptionRequestPagePara. The outlet step validates the code and looks it up with GetPOSDetails
 * using those identifiers. It then shows the outlet, adds the code to the same request and reveals
 * the bill section and the Redeem button. Redeem validates the bill fields, completes the request
 * and sends it with UpdateRedemptionRequest. On success it rebuilds the main page on the dashboard
 * of that card.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BradeRen.Models;
using BradeRen.Services;
using BradeRen.Helpers;
using Xamarin.Essentials;

namespace BradeRen.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VoucherRedeemPage : ContentPage
    {
        ApiService apiSerivce = new ApiService();
        /// <summary>
        /// Filled in stages, by the constructor, then the outlet step, then Redeem; Redeem sends
        /// whatever the earlier stages stored.
        /// </summary>
        RedemptionRequestPara redemptionRequestPagePara = new RedemptionRequestPara();

        public VoucherRedeemPage(MemberViewVoucherReturnObject returnObject)
        {
            InitializeComponent();
            SetPageUI();

            // Runs with no try/catch, so the caller must pass non-null MemberCards and
            // VoucherDetails, each with at least one item, or the constructor throws.
            DisplayVoucherDetailData(returnObject);
        }

        void SetPageUI()
        {
            if (Device.Idiom == TargetIdiom.Tablet && GlobalVar.GlobalDevideScreenWidth > 720)
            {
                StackLayoutNavigation.WidthRequest = 720;

                gridColumn0.Width = new GridLength(1, GridUnitType.Star);
                gridColumn1.Width = new GridLength(720);
                gridColumn2.Width = new GridLength(1, GridUnitType.Star);
            }
        }

        void DisplayVoucherDetailData(MemberViewVoucherReturnObject viewVoucherReturnObject)
        {
            LblNavigationTitle.Text = "VOUCHER REDEEM";
            // ToList throws ArgumentNullException on a null collection.
            List<MembershipCard> memberCards = viewVoucherReturnObject.MemberCards.ToList();
            List<MemberViewVouchersList> viewVouchersList = viewVoucherReturnObject.VoucherDetails.ToList();
            MembershipCard membershipCard = memberCards.FirstOrDefault();

            LblCardNo.Text = membershipCard.CardNo ?? "";
            LblCardExpiry.Text = membershipCard.CardExpiry ?? "";

            // "0" or "" hides the badge; any other value, null included, shows it with that value
            // as text.
            if (membershipCard.NewMessages == "0" || membershipCard.NewMessages == "")
            {
                FrmMenuNotification.IsVisible = false;
            }
            else
            {
                FrmMenuNotification.IsVisible = true;
                LblMenuNotifications.Text = membershipCard.NewMessages;
            }

            // Only the first voucher detail is shown and redeemed.
            MemberViewVouchersList selectedVoucher = viewVouchersList.FirstOrDefault();

            LblVoucherNumber.Text = selectedVoucher.VoucherNumber ?? "";
            LblVoucherValidTill.Text = selectedVoucher.VoucherValidTill ?? "";
            LblVoucherStatus.Text = selectedVoucher.VoucherStatus ?? "";
            ImgVoucher.Source = selectedVoucher.VoucherImgURL ?? "";

            // Only the device ID comes from Preferences; token and user ID come from the object
            // passed in.
            redemptionRequestPagePara.VCharDeviceID = Preferences.Get("AppUniqueID", string.Empty);
            redemptionRequestPagePara.VCharTokenID = viewVoucherReturnObject.TokenID;
            redemptionRequestPagePara.VCharUserID = viewVoucherReturnObject.UserID;
            redemptionRequestPagePara.VCharUserCardID = membershipCard.UserCardID;
            redemptionRequestPagePara.VCharVoucherNumber = selectedVoucher.VoucherNumber ?? "";
        }

        //Outlet where the member redeems the voucher
        async void BtnOutletSubmit_Clicked(object sender, EventArgs e)
        {
            // A null entry is validated as an empty string; on failure the helper is given the
            // error label and message for the field, and the generic alert follows.
            if (!ValidationHelper.CheckIsValidAlphaNumeric(EntOutletCode.Text ?? "", true, LblEntOutletCodeError, "Enter Correct Outlet Code"))
            {
                await DisplayAlert("Oops!", "Enter Correct Data", "Close");
                return;
            }

            try
            {
                FetchPOSDetailsPara posDetailsPara = new FetchPOSDetailsPara();
                posDetailsPara.VCharDeviceID = redemptionRequestPagePara.VCharDeviceID;
                posDetailsPara.VCharTokenID = redemptionRequestPagePara.VCharTokenID;
                posDetailsPara.VCharUserID = redemptionRequestPagePara.VCharUserID;
                posDetailsPara.VCharUserCardID = redemptionRequestPagePara.VCharUserCardID;
                // The trimmed code is sent, and on success that same trimmed value goes into the
                // redemption request.
                posDetailsPara.VCharOutletCode = EntOutletCode.Text.Trim();

                var response = await apiSerivce.GetPOSDetails(posDetailsPara);

                if (response == null)
                {
                    await DisplayAlert("Oops!", "Connection Failed", "Close");
                    return;
                }

                if (response.StatusCode != 200)
                {
                    await DisplayAlert("Oops!", response.ErrorMessage, "Close");
                    return;
                }

                // A missing level anywhere in this chain gives null and ends in "Data Not Found".
                POSDetails posDetails = response.ReturnObject?.FirstOrDefault()?.POSDetail?.FirstOrDefault();
                if (posDetails == null)
                {
                    await DisplayAlert("Oops!", "Data Not Found", "Close");
                    return;
                }

                LblOutletName.Text = posDetails.OutletName ?? "";
                LblOutletAddress.Text = posDetails.OutletAddress ?? "";
                LblOutletCity.Text = posDetails.OutletCity ?? "";
                // The outlet code is stored only once the server has returned details for it.
                redemptionRequestPagePara.VCharOutletCode = posDetailsPara.VCharOutletCode;

                // Swaps the outlet entry for the bill section; this is the only code here that
                // shows BtnRedeem.
                StackOutletCode.IsVisible = false;
                StackBillDetails.IsVisible = true;
                BtnRedeem.IsVisible = true;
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

        void BtnCancel_Clicked(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }

        async void BtnRedeem_Clicked(object sender, EventArgs e)
        {
            if (!ValidateVoucherRedeemForm())
            {
                await DisplayAlert("Oops!", "Enter Correct Data", "Close");
                return;
            }

            try
            {
                // Bill number, amount and pax are sent as typed; only Remarks has null replaced by
                // "".
                redemptionRequestPagePara.VCharOutletBillNumber = EntBillNumber.Text;
                redemptionRequestPagePara.VCharOutletBillAmount = EntBillAmount.Text;
                redemptionRequestPagePara.VCharOutletPax = EntPax.Text;
                redemptionRequestPagePara.VCharOutletRemarks = EntRemarks.Text ?? "";

                var response = await apiSerivce.UpdateRedemptionRequest(redemptionRequestPagePara);

                if (response == null)
                {
                    await DisplayAlert("Oops!", "Connection Failed", "Close");
                    return;
                }

                if (response.StatusCode != 200)
                {
                    await DisplayAlert("Oops!", response.ErrorMessage, "Close");
                    return;
                }

                // On status 200 the server's ErrorMessage field is shown as the success message.
                await DisplayAlert("Update", response.ErrorMessage, "Close");

                // The global card is set before MasterPage and CardDashbordPage are built, so the
                // dashboard opens on the card just used.
                GlobalVar.GlobalUserCardID = redemptionRequestPagePara.VCharUserCardID;

                MasterPage _masterPage = new MasterPage();

                // The menu is updated before the new MasterPage becomes MainPage.
                _masterPage.UpdateMenuList("");

                Application.Current.MainPage = _masterPage;
                _masterPage.Detail = new NavigationPage(new CardDashbordPage());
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

        void TapMenuNotifications_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new NotificationsListPage(GlobalVar.GlobalUserCardID));
        }

        void TapMenuHome_Tapped(object sender, EventArgs e)
        {
            // Clears the selected card before the home pages are built.
            GlobalVar.GlobalUserCardID = null;
            MasterPage _masterPage = new MasterPage();
            Application.Current.MainPage = _masterPage;
            _masterPage.Detail = new NavigationPage(new HomePage());
        }

        /// <summary>
        /// Every check runs with no early return, so each field's error label is updated; the form
        /// is valid only if all three pass.
        /// </summary>
        bool ValidateVoucherRedeemForm()
        {
            bool check = true;

            if (!ValidationHelper.CheckIsValidAlphaNumeric(EntBillNumber.Text ?? "", true, LblEntBillNumberError, "Enter Correct Bill Number"))
            {
                check = false;
            }

            //Bill amount: digits with at most one decimal point (e.g. 2500.50)
            if (!ValidationHelper.CheckIsValidNumber(string.Join("", (EntBillAmount.Text ?? "").Split(new[] { '.' }, 2)), true, LblEntBillAmountError, "Enter Correct Bill Amount"))
            {
                // The amount is checked with only its first '.' removed: "2500.50" is passed as
                // "250050" and "1.2.3" as "12.3".
                check = false;
            }

            if (!ValidationHelper.CheckIsValidNumber(EntPax.Text ?? "", true, LblEntPaxError, "Enter Correct Pax"))
            {
                check = false;
            }

            return check;
        }
    }
}
