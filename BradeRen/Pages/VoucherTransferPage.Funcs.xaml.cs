/*
 * Code-behind for a page that lets a member pass one voucher to a guest. The constructor fills the
 * card and voucher labels from the given voucher model and the shared member profile, decrypting
 * the card number and expiry first. The transfer handler checks the connection flags and validates
 * the guest name and mobile. It then sends a form-encoded PUT to "Transferbuddy", using the
 * voucher number read back from its label. On success it pushes a confirmation page; on failure it
 * alerts the first error detail from the JSON body. The other handlers log taps and either
 * navigate or set a shared navigation flag.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeRen.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VoucherTransferPage : ContentPage
    {
        /// <summary>
        /// Any exception during setup goes to ShowErrorLog instead of propagating, so the page
        /// still opens with whichever fields were already filled.
        /// </summary>
        public VoucherTransferPage(Services.VoucherListModel voucherDetails)
        {
            InitializeComponent();
            try
            {
                Utilities.Funcs.GetClientNotificationCount();
                Utilities.Funcs.SetEntryCompleteStyle(EntGuestName);
                Utilities.Funcs.SetEntryCompleteStyle(EntGuestMobile);
                Utilities.Funcs.SetButtonFocusedEffect(BtnCancel);
                Utilities.Funcs.SetButtonFocusedEffect(BtnTransfer);
                LblCardNo.Text = Library.Utilities.Funcs.Decrypt(Services.MemberProfileModel.Instance.MemberNumber);
                LblCardExpiry.Text = Library.Utilities.Funcs.Decrypt(Services.MemberProfileModel.Instance.PersonalInfo.MembershipValidUntill);
                LblVoucherNumber.Text = voucherDetails.VoucherNumber;
                LblVoucherStatus.Text = voucherDetails.VoucherStatus;
                LblVoucherValidTill.Text = voucherDetails.VoucherValidTill;
                // The image source is only replaced when the voucher carries a non-empty value;
                // otherwise the XAML source stays.
                if (!string.IsNullOrEmpty(voucherDetails.VoucherImage))
                    ImgVoucher.Source = voucherDetails.VoucherImage;
                // Both entries start as empty strings, so the Trim calls in the transfer handler
                // begin from an empty value rather than whatever the XAML set.
                EntGuestName.Text = "";
                EntGuestMobile.Text = "";
            }
            catch (Exception error)
            {
                Utilities.Funcs.ShowErrorLog(error);
            }
        }

        private async void BtnTransfer_Clicked(object sender, EventArgs e)
        {
            try
            {
                Utilities.Funcs.TrackLog("Responses", "Trasnfer voucher button from Voucher Transfer Page.", false);
                // There are two gates: Online must be true, and ConnectionProfile must be exactly
                // "Cellular" or "WiFi". Each gate that fails shows its own alert.
                if (Utilities.ConstantsLibrary.Online)
                {
                    if (Utilities.ConstantsLibrary.ConnectionProfile == "Cellular" || Utilities.ConstantsLibrary.ConnectionProfile == "WiFi")
                    {
                        Utilities.Funcs.WriteLog("VoucherTransferPage", "BtnTransfer_Clicked", "Voucher Transfer Page");
                        // The button stays disabled while the request runs. The finally block
                        // re-enables it on every path, including failed validation and exceptions.
                        this.BtnTransfer.IsEnabled = false;
                        // Both fields are checked even when the first one fails, so both error
                        // labels can show together.
                        bool isValid = true;
                        LblEntGuestNameError.IsVisible = false;
                        // An empty name shows the label with its current text. An invalid name
                        // first overwrites that text with lblGuestName, and the label keeps the
                        // overwritten text for later empty-name cases.
                        if (Library.Utilities.Funcs.IsNullOrEmpty(EntGuestName.Text.Trim()))
                        {
                            isValid = false;
                            LblEntGuestNameError.IsVisible = true;
                        }
                        else if (!Library.Utilities.Funcs.IsNameValid(EntGuestName.Text.Trim()))
                        {
                            isValid = false;
                            LblEntGuestNameError.Text = Utilities.ConstantsLibrary.lblGuestName;
                            LblEntGuestNameError.IsVisible = true;
                        }
                        LblEntGuestMobileError.IsVisible = false;
                        // The mobile check follows the same pattern as the name: empty keeps the
                        // label text, invalid replaces it with lblGuestMobile.
                        if (Library.Utilities.Funcs.IsNullOrEmpty(EntGuestMobile.Text.Trim()))
                        {
                            isValid = false;
                            LblEntGuestMobileError.IsVisible = true;
                        }
                        else if (!Library.Utilities.Funcs.IsMobileValid(EntGuestMobile.Text.Trim()))
                        {
                            isValid = false;
                            LblEntGuestMobileError.Text = Utilities.ConstantsLibrary.lblGuestMobile;
                            LblEntGuestMobileError.IsVisible = true;
                        }
                        if (isValid)
                        {
                            // The "voucherno" value comes from LblVoucherNumber, which the
                            // constructor filled from the voucher model.
                            Dictionary<string, string> holder = new Dictionary<string, string>() {
                            {"touch","1"},
                            {"guestmobile",EntGuestMobile.Text.Trim()},
                            {"guestname",EntGuestName.Text.Trim()},
                            {"voucherno",LblVoucherNumber.Text}
                        };
                            var httpContent = new FormUrlEncodedContent(holder);
                            var response = await Services.RestApiClient.PutAsync("Transferbuddy", httpContent);
                            Utilities.Funcs.TrackLog("Requests", "Transfer voucher\nCard No : " + Services.MemberProfileModel.Instance.MemberNumber + "\nGuest Name : " + EntGuestName.Text + "\nGuest Mobile : " + EntGuestMobile.Text, false);
                            // The body is read before the status check so that both branches can
                            // include it in their log entry.
                            var memberlookupContent = await response.Content.ReadAsStringAsync();
                            if (response.IsSuccessStatusCode)
                            {
                                Utilities.Funcs.TrackLog("Responses", "Transfer voucher\nCard No : " + Services.MemberProfileModel.Instance.MemberNumber + "\nGuest Name : " + EntGuestName.Text + "\nGuest Mobile : " + EntGuestMobile.Text + "\n\n" + memberlookupContent, false);
                                await Navigation.PushAsync(new VoucherTransferSuccessPage());
                            }
                            else
                            {
                                Utilities.Funcs.TrackLog("Responses", "Transfer voucher\nCard No : " + Services.MemberProfileModel.Instance.MemberNumber + "\nGuest Name : " + EntGuestName.Text + "\nGuest Mobile : " + EntGuestMobile.Text + "\n\n" + memberlookupContent, false);
                                // The error body is expected to be JSON with an "errors" array,
                                // and the "details" of its first entry are shown. If parsing
                                // fails, the catch block logs the exception and no alert appears.
                                var memberJson = Newtonsoft.Json.Linq.JObject.Parse(memberlookupContent);
                                var errorMsg = memberJson.SelectToken("errors[0].details").Value<string>();
                                await Utilities.Funcs.ShowAlert(errorMsg);
                            }
                        }
                    }
                    else
                    {
                        await Utilities.Funcs.ShowAlert(Utilities.ConstantsLibrary.NogsmonoetErrMessage);
                    }
                }
                else
                {
                    await Utilities.Funcs.ShowAlert(Utilities.ConstantsLibrary.NointernetErrMessage);
                }
            }
            catch (Exception error)
            {
                Utilities.Funcs.ShowErrorLog(error);
            }
            finally
            {
                this.BtnTransfer.IsEnabled = true;
            }
        }
        /// <summary>
        /// This handler only sets the shared NavigateToRoot flag and performs no navigation itself.
        /// </summary>
        private void BtnCancel_Clicked(object sender, EventArgs e)
        {
            Utilities.Funcs.TrackLog("Responses", "Cancel button from Voucher Transfer Page.", false);
            Utilities.ConstantsLibrary.NavigateToRoot = true;
        }
        private void TapMenuHome_Tapped(object sender, EventArgs e)
        {
            try
            {
                Utilities.Funcs.TrackLog("Responses", "Menu Home Tapped from Voucher Transfer Page.", false);
                // A new HomePage is pushed on top of the current stack. The push is not awaited,
                // so the catch only sees exceptions raised before the call returns.
                Navigation.PushAsync(new HomePage());
            }
            catch (Exception error)
            {
                Utilities.Funcs.ShowErrorLog(error);
            }
        }
        private void TapMenuNotifications_Tapped(object sender, EventArgs e)
        {
            try
            {
                Utilities.Funcs.TrackLog("Responses", "Menu Notifications Tapped from Voucher Transfer Page.", false);
                // Works the same way as the home tap, pushing a fresh NotificationsPage onto the
                // stack.
                Navigation.PushAsync(new Pages.NotificationsPage());
            }
            catch (Exception error)
            {
                Utilities.Funcs.ShowErrorLog(error);
            }
        }
    }
}
