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
    public partial class VoucherTransferPage : ContentPage
    {
        ApiService apiSerivce = new ApiService();
        MemberVouchertransferPara vouchertransferPagePara = new MemberVouchertransferPara();


        public VoucherTransferPage(MemberViewVoucherReturnObject returnObject)
        {
            InitializeComponent();
            SetPageUI();

            DisplayVoucherDetailData(returnObject);
        }

        void SetPageUI()
        {
            if (Device.Idiom == TargetIdiom.Tablet && GlobalVar.GlobalDevideScreenWidth > 720)
            {
                this.StackLayoutNavigation.WidthRequest = 720;

                gridColumn0.Width = new GridLength(1, GridUnitType.Star);
                gridColumn1.Width = new GridLength(720);
                gridColumn2.Width = new GridLength(1, GridUnitType.Star);
            }
        }

        void DisplayVoucherDetailData(MemberViewVoucherReturnObject viewVoucherReturnObject)
        {

            this.LblNavigationTitle.Text = "VOUCHER TRANSFER";
            List<MembershipCard> _memberCards = viewVoucherReturnObject.MemberCards.ToList();
            List<MemberViewVouchersList> _viewVouchersList = viewVoucherReturnObject.VoucherDetails.ToList();
            MembershipCard _temmembershipCard = (_memberCards).FirstOrDefault();

            this.LblCardNo.Text = _temmembershipCard.CardNo ?? "";
            this.LblCardExpiry.Text = _temmembershipCard.CardExpiry ?? "";

            if (_temmembershipCard.NewMessages == "0" || _temmembershipCard.NewMessages == "")
            {
                this.FrmMenuNotification.IsVisible = false;
            }
            else
            {
                this.FrmMenuNotification.IsVisible = true;
                this.LblMenuNotifications.Text = _temmembershipCard.NewMessages;
            }


            MemberViewVouchersList _memberViewVouchersList = (_viewVouchersList).FirstOrDefault();


            this.LblVoucherNumber.Text = _memberViewVouchersList.VoucherNumber ?? "";
            this.LblVoucherValidTill.Text = _memberViewVouchersList.VoucherValidTill ?? "";
            this.LblVoucherStatus.Text = _memberViewVouchersList.VoucherStatus ?? "";
            this.ImgVoucher.Source = _memberViewVouchersList.VoucherImgURL ?? "";


            vouchertransferPagePara.VCharDeviceID = Preferences.Get("AppUniqueID", string.Empty);
            vouchertransferPagePara.VCharTokenID = viewVoucherReturnObject.TokenID;
            vouchertransferPagePara.VCharUserID = viewVoucherReturnObject.UserID;
            vouchertransferPagePara.VCharUserCardID = _temmembershipCard.UserCardID;
            vouchertransferPagePara.VCharVoucherNumber = _memberViewVouchersList.VoucherNumber ?? "";
        }



        void BtnCancel_Clicked(System.Object sender, System.EventArgs e)
        {
            Navigation.PopAsync();
        }

        async void BtnTransfer_Clicked(System.Object sender, System.EventArgs e)
        {
            var checkForValidateFormFields = ValidateVoucherTransferForm();
            if (!checkForValidateFormFields)
            {
                await DisplayAlert("Oops!", "Enter Correct Data", "Close");
                return;
            }

            try
            {
                vouchertransferPagePara.VCharGuestName = this.EntGuestName.Text;
                vouchertransferPagePara.VCharGuestMobileNo = this.EntGuestMobile.Text;

                var response = await apiSerivce.PostVoucherTransfer(vouchertransferPagePara);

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

                await DisplayAlert("Update", "Voucher Transferred Successfully ","Close");

                GlobalVar.GlobalUserCardID = vouchertransferPagePara.VCharUserCardID;

                MasterPage _masterPage = new MasterPage();

                _masterPage.UpdateMenuList("");

                Application.Current.MainPage = _masterPage;
                GlobalVar.GlobalUserCardID = vouchertransferPagePara.VCharUserCardID;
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


        void TapMenuNotifications_Tapped(System.Object sender, System.EventArgs e)
        {
            Navigation.PushAsync(new NotificationsListPage(GlobalVar.GlobalUserCardID));
        }

        void TapMenuHome_Tapped(System.Object sender, System.EventArgs e)
        {
            GlobalVar.GlobalUserCardID = null;
            MasterPage _masterPage = new MasterPage();
            Application.Current.MainPage = _masterPage;
            _masterPage.Detail = new NavigationPage(new HomePage());
        }



        Boolean ValidateVoucherTransferForm()
        {
            Boolean check = true;

            if (!ValidationHelper.CheckIsValidProfileName(this.EntGuestName.Text ?? "", true, this.LblEntGuestNameError, "Enter Correct Name"))
            {
                check = false;
            }

            if (!ValidationHelper.CheckIsValidMobile(this.EntGuestMobile.Text ?? "", true, this.LblEntGuestMobileError, "Incorrect Mobile Nubmer"))
            {
                check = false;
            }

            return check;
        }
    }
}
