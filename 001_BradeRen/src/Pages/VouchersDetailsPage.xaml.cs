using BradeRen.Models;
using BradeRen.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeRen.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VouchersDetailsPage : ContentPage
    {
        MemberViewVoucherReturnObject viewVoucherReturnObject;
        Models.MembershipCard memberCard;
        Models.MemberViewVouchersList selectedVoucher;

        ApiService apiSerivce = new ApiService();

        public VouchersDetailsPage(MemberViewVoucherPara vouchersDetailsPagePara)
        {
            InitializeComponent();
            SetPageUI();
            ViewVoucherDetailData(vouchersDetailsPagePara);
        }

        private void SetPageUI()
        {
            if (Device.Idiom == TargetIdiom.Tablet && Helpers.GlobalVar.GlobalDevideScreenWidth > 720)
            {
                StackLayoutNavigation.WidthRequest = 720;

                gridColumn0.Width = new GridLength(1, GridUnitType.Star);
                gridColumn1.Width = new GridLength(720);
                gridColumn2.Width = new GridLength(1, GridUnitType.Star);
            }
        }

        private async void ViewVoucherDetailData(MemberViewVoucherPara vouchersDetailsPagePara)
        {
            try
            {
                MemberViewVoucher memberViewVoucher = await apiSerivce.GetVoucherDetails(vouchersDetailsPagePara);

                if (memberViewVoucher == null)
                {
                    await DisplayAlert("Oops!", "Connection Failed", "Close");
                    return;
                }

                if (memberViewVoucher.StatusCode != 200)
                {
                    await DisplayAlert("Oops!", memberViewVoucher.ErrorMessage, "Close");
                    return;
                }

                List<MemberViewVoucherReturnObject> memberViewVoucherReturnObject = memberViewVoucher.ReturnObject;

                if (memberViewVoucherReturnObject == null)
                {
                    await DisplayAlert("Oops!", "Data Not Found", "Close");
                    return;
                }

                viewVoucherReturnObject = memberViewVoucherReturnObject.FirstOrDefault();
                LblNavigationTitle.Text = viewVoucherReturnObject.ScreenTitle ?? "";

                List<MembershipCard> memberCards = viewVoucherReturnObject.MemberCards.ToList();
                List<MemberViewVouchersList> memberViewVouchersList = viewVoucherReturnObject.VoucherDetails.ToList();

                if (memberCards != null)
                {
                    memberCard = memberCards.FirstOrDefault();

                    LblCardNo.Text = memberCard.CardNo ?? "";
                    LblCardExpiry.Text = memberCard.CardExpiry ?? "";

                    if (memberCard.NewMessages == "0" || memberCard.NewMessages == "")
                    {
                        FrmMenuNotification.IsVisible = false;
                    }
                    else
                    {
                        FrmMenuNotification.IsVisible = true;
                        LblMenuNotifications.Text = memberCard.NewMessages;
                    }
                }

                if (memberViewVouchersList != null)
                {
                    selectedVoucher = memberViewVouchersList.FirstOrDefault();

                    LblVoucherNumber.Text = selectedVoucher.VoucherNumber ?? "";
                    LblVoucherValidTill.Text = selectedVoucher.VoucherValidTill ?? "";
                    LblVoucherStatus.Text = selectedVoucher.VoucherStatus ?? "";
                    ImgVoucher.Source = selectedVoucher.VoucherImgURL ?? "";
                    if (selectedVoucher.Istransferable == "True")
                    {
                        BtnTransfer.IsVisible = true;
                    }
                    else
                    {
                        BtnTransfer.IsVisible = false;
                    }

                    HtmlWebViewSource htmlWebViewSource = new HtmlWebViewSource();
                    htmlWebViewSource.Html = selectedVoucher.VoucherTChtml;
                    WebViewVoucherDetails.Source = htmlWebViewSource;
                }
            }
            catch (ArgumentNullException)
            {
                Helpers.ValidationHelper.ShowErrorMsg("Connection Failed");
            }
            catch (Exception)
            {
                Helpers.ValidationHelper.ShowErrorMsg("Connection Failed");
            }
        }

        private void BtnTransfer_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new VoucherTransferPage(viewVoucherReturnObject));
        }

        private void BtnRedeem_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new VoucherRedeemPage(viewVoucherReturnObject));
        }

        private void TapMenuNotifications_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new NotificationsListPage(Helpers.GlobalVar.GlobalUserCardID));
        }

        private void TapMenuHome_Tapped(object sender, EventArgs e)
        {
            Helpers.GlobalVar.GlobalUserCardID = null;
            MasterPage mainPage = new MasterPage();
            Application.Current.MainPage = mainPage;
            mainPage.Detail = new NavigationPage(new HomePage());
        }
    }
}
