/*
 * Shows the details of one voucher for the current card and lets the user transfer or redeem it.
 * When the page appears, it fetches the card's voucher list through APICalls and picks the entry
 * whose number matches the voucher number held by Functions. It then fills the labels, the image,
 * the terms web view and the button visibility from that entry. The transfer and redeem handlers
 * read the same card and voucher numbers from Functions, call the matching APICalls method, reload
 * the list on success and show an English or Arabic message. Each network action is wrapped in
 * Functions.ShowLoader and HideLoader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BradeRen.Pages;
using BradeRen.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeRen.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VouchersDetailsPage : ContentPage
    {
        /// <summary>
        /// WidthIs is the display width used in OnAppearing to work out the voucher image height.
        /// </summary>
        public double WidthIs = 240;
        public double HeightIs = 170;
        public double CenterXIs = 0.5;
        public double CenterYIs = 0.5;
        public double DurationIs = 300;

        public double WidthXandYIs = 160;


        string LanguageIs = "EN";

        public VouchersDetailsPage()
        {
            InitializeComponent();
        }
        //---------------------------------------------------------------------------------------------
        async protected override void OnAppearing()
        {
            // Any exception while loading, whether from the network, the image decode or a null
            // field, lands in the catch below, which pushes LoginPage and hides the loader.
            try
            {
                Functions.ShowLoader();

                string Card = Functions.GetCurrntCardNo();
                var obj = new APICalls();
                List<Vouchers> list = await obj.GetVouchersList(Card);

                string VouchersNo = Functions.GetCurrntVoucherNo();
                // With an empty list, no label or button is touched and only the loader is hidden.
                if (list.Count > 0)
                {
                    string CurrentImg = "";
                    string CurrentTransferOption = "", CurrentRedeemeOption = "", Voucher_Status = "";
                    string CurrentVoucherNo = "", CurrentValidTill = "", CurrentTitleTC = "";
                    string CurrentTitleTCAR = "", CurrentTC_URL = "", CurrentTC_URL_AR = "";

                    // The first voucher whose number equals the stored voucher number wins. If
                    // none matches, every Current value stays an empty string.
                    foreach (Vouchers V in list)
                    {
                        if (VouchersNo == V.voucher_Number)
                        {
                            CurrentVoucherNo = V.voucher_Number;
                            CurrentValidTill = V.valid_Till;
                            CurrentTransferOption = V.vouchers_Transfer;
                            CurrentRedeemeOption = V.vouchers_Redeem;
                            // Upper-casing lets the status checks further down match "green",
                            // "Green" and so on.
                            Voucher_Status = V.voucher_Status.ToUpper();
                            CurrentImg = V.img;
                            CurrentTitleTC = V.title_TC;
                            CurrentTitleTCAR = V.title_TC_AR;
                            CurrentTC_URL = V.tC_URL;
                            CurrentTC_URL_AR = V.tC_URL_AR;
                            break;
                        }
                    }

                    // The image is downloaded here only to read its pixel width and height. The
                    // stream and the image are disposed right after.
                    string previwUrl = Constants.Image_Url + CurrentImg;
                    var stream = await Functions.GetStreamFromUrlAsync(previwUrl);
                    var img = System.Drawing.Image.FromStream(stream);
                    var w = img.Width;
                    var h = img.Height;
                    img.Dispose();
                    stream.Dispose();

                    double woi = WidthIs;
                    // Scales the height to keep the aspect ratio at the fixed width. For example,
                    // a 480×340 image gives 240 × 340 / 480 = 170.
                    double hoi = (woi * h) / w;

                    LblVoucherNumber.Text = CurrentVoucherNo;
                    double l = CurrentVoucherNo.Length;

                    // The font shrinks by one point for every two characters past 16. For example,
                    // a 19-character number gets size 12. A number longer than 28 characters keeps
                    // the label's current size.
                    if (l <= 16)
                        LblVoucherNumber.FontSize = 14;
                    else if (l <= 18)
                        LblVoucherNumber.FontSize = 13;
                    else if (l <= 20)
                        LblVoucherNumber.FontSize = 12;
                    else if (l <= 22)
                        LblVoucherNumber.FontSize = 11;
                    else if (l <= 24)
                        LblVoucherNumber.FontSize = 10;
                    else if (l <= 26)
                        LblVoucherNumber.FontSize = 9;
                    else if (l <= 28)
                        LblVoucherNumber.FontSize = 8;

                    LblVoucherValidTill.Text = CurrentValidTill;
                    LblCardNo.Text = Card;

                    // Each '|'-separated part of the card number goes on its own line. For
                    // example, "A|B" builds "\nA\nB", which Trim turns into "A\nB".
                    string NewFullCardNo = Card;
                    var arrPrintCardNo = NewFullCardNo.Split('|');
                    string finalPrintCardNo = "";
                    for (int a = 0; a < arrPrintCardNo.Length; a++)
                    {
                        finalPrintCardNo = finalPrintCardNo + "\n" + arrPrintCardNo[a];
                    }
                    LblCardNo.Text = finalPrintCardNo.Trim();

                    // For any language other than English, the Arabic title and terms URL replace
                    // the English ones.
                    if(! Functions.IsEnglish())
                    {
                        CurrentTitleTC = CurrentTitleTCAR;
                        CurrentTC_URL = CurrentTC_URL_AR;
                    }

                    UrlWebViewSource source = new UrlWebViewSource();
                    source.Url = CurrentTC_URL;
                    WebViewVoucherDetails.Source = source;

                    ImgVoucher.Source = CurrentImg;
                    ImgVoucher.HeightRequest = hoi;

                    LblVoucherStatus.Text = Voucher_Status;
                    // Both buttons start hidden. They are shown only for the GREEN, AVAILABLE or
                    // DÉTENU status, and only when the option is not "N" or "n"; any other value,
                    // including null, enables the button.
                    BtnRedeem.IsVisible = false;
                    BtnTransfer.IsVisible = false;

                    if (Voucher_Status == "GREEN" || Voucher_Status == "AVAILABLE" || Voucher_Status == "DÉTENU")
                    {
                        if (CurrentTransferOption != "N" && CurrentTransferOption != "n")
                            BtnTransfer.IsVisible = true;
                        if (CurrentRedeemeOption != "N" && CurrentRedeemeOption != "n")
                            BtnRedeem.IsVisible = true;
                    }
                }

                Functions.HideLoader();
            }
            catch (Exception JP)
            {
                await Navigation.PushAsync(new LoginPage());
                Functions.HideLoader();
            }
        }
        //---------------------------------------------------------------------------------------------
        async public void BtnTransfer_Clicked(object sender, EventArgs e)
        {
            try
            {
                Functions.ShowLoader();

                string Card = Functions.GetCurrntCardNo();
                string VNO = Functions.GetCurrntVoucherNo();

                // The transfer request is built from the stored token, card number, voucher number
                // and access token. Userid repeats the card number.
                Transfer_Voucher obj = new Transfer_Voucher();
                obj.Token = Functions.GetMyToken();
                obj.Card_Number = Card;
                obj.Voucher_Number = VNO;
                obj.Access_Token = ConstantsElnetix.Access_Token;
                obj.Advancedtag = "";
                obj.Imagedidtag = "";
                // If reading the "FCMToken" preference fails, the request goes out with an empty
                // transfer token instead of aborting.
                try
                {
                    obj.Transfer_Token = Preferences.Get("FCMToken", "");
                }
                catch
                {
                    obj.Transfer_Token = "";
                }
                obj.Userid = Card;
                obj.UDID = Functions.GetUDID();

                // The static touch counters on AccountPage are reset to zero before the transfer
                // call.
                AccountPage.touchstart = 0;
                AccountPage.touchend = 0;

                APICalls Restobj = new APICalls();

                bool isSuccess = await Restobj.TransferVoucher(obj);
                string MessageIdEn = "", MessageIdAr = "";

                if (isSuccess)
                {
                    MessageIdEn = "Voucher successfuly transfered";
                    MessageIdAr = "تم تحويل القسيمة بنجاح";

                // After a successful transfer the list is reloaded. If it comes back empty, the
                // voucher is flagged through Functions.SetVouchersModified and the list is fetched
                // once more.
                var vourchers = await LoadVouchers();
                    if (vourchers.Count <= 0)
                    {
                        Functions.SetVouchersModified(VNO);
                        vourchers = await LoadVouchers();
                    }
                }
                else
                {
                    MessageIdEn = "Failed to transfer.";
                    MessageIdAr = "فشل نقل القسيمة.";
                }

                // The loader is hidden before the alert is awaited. The finally block hides it
                // again, which also covers the exception path.
                Functions.HideLoader();
                bool isEN = Functions.IsEnglish();

                if (isEN)
                {
                    await DisplayAlert("Voucher Transfer:", MessageIdEn, "OK");
                }
                else
                {
                    await DisplayAlert("تحويل القسيمة:", MessageIdAr, "نعم");
                }
            }
            catch (Exception err)
            {
                // Any exception, including one from the API call, is shown to the user as its
                // message text.
                await DisplayAlert("คำเตือน: ", "" + err.Message, "OK");
            }
            finally
            {
                Functions.HideLoader();
            }
        }
        //---------------------------------------------------------------------------------------------
        async public Task<List<Vouchers>> LoadVouchers()
        {
			// Runs the same card-based fetch as OnAppearing and returns the raw list unfiltered.
			string Card = Functions.GetCurrntCardNo();
			var obj = new APICalls();
			return await obj.GetVouchersList(Card);
        }
        //---------------------------------------------------------------------------------------------
        async public void BtnRedeem_Clicked(object sender, EventArgs e)
        {
            try
            {
                Functions.ShowLoader();

                string Card = Functions.GetCurrntCardNo();
                string VNO = Functions.GetCurrntVoucherNo();
                APICalls Restobj = new APICalls();

                // Redeem_Voucher takes the voucher number first and then the card number, unlike
                // the request object used for transfers.
                bool isSuccess = await Restobj.Redeem_Voucher(VNO, Card);
                string MessageIdEn = "", MessageIdAr = "";
                if (isSuccess)
                {
                    MessageIdEn = "Voucher successfuly Redeemed";
                    MessageIdAr = "تم استرداد القسيمة بنجاح";

					// On success this repeats the transfer handler's reload and
					// SetVouchersModified retry.
					var vourchers = await LoadVouchers();
					if (vourchers.Count <= 0)
                    {
                        Functions.SetVouchersModified(VNO);
                        vourchers = await LoadVouchers();
                    }
                }
                else
                {
                    MessageIdEn = "Failed to redeem.";
                    MessageIdAr = "فشل استرداد القسيمة.";
                }
                // As in the transfer handler, the loader is hidden before the message and again in
                // finally.
                Functions.HideLoader();
                bool isEN = Functions.IsEnglish();

                if (isEN)
                {
                    await DisplayAlert("Voucher Redeem:", MessageIdEn, "OK");
                }
                else
                {
                    await DisplayAlert("استرداد القسيمة:", MessageIdAr, "نعم");
                }
            }
            catch (Exception err)
            {
                // Exceptions are reported by showing their message, the same way as in
                // BtnTransfer_Clicked.
                await DisplayAlert("คำเตือน: ", "" + err.Message, "OK");
            }
            finally
            {
                Functions.HideLoader();
            }
        }
        //---------------------------------------------------------------------------------------------
        private void TapMenuHome_Tapped(object sender, EventArgs e)
        {
            // PushAsync is not awaited, so each tap pushes a new VouchersMenuPage onto the stack.
            Navigation.PushAsync(new VouchersMenuPage());
        }
        //---------------------------------------------------------------------------------------------
        private void TapMenuNotifications_Tapped(object sender, EventArgs e)
        {
            // Each tap also pushes a fresh NotificationsPage without awaiting the navigation.
            Navigation.PushAsync(new NotificationsPage());
        }
        //---------------------------------------------------------------------------------------------
    }
}
