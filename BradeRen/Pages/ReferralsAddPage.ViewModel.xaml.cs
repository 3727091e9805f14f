/*
 * Backs a modal page for adding a referral: the constructor builds a member view model, loads the
 * membership card and prefills the guest name, card number and expiry from it. Tapping add runs
 * ValidateForm, which shows per-field error labels and returns their text. Only when nothing was
 * collected does it submit the name and both mobile numbers through the view model. If the view
 * model then holds an error message, the page dismisses its dialog, shows an alert and closes
 * itself.
 */
#pragma warning disable CS0108

using System;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PanCardView;
using BradeRen.Services;
using BradeRen.Clients.Model;
using Xamarin.Essentials;
using static Xamarin.Essentials.Permissions;

namespace BradeRen.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReferralsAddPage : ContentPage
    {
        public MemberDetailsViewModel2 _UserDtls { get; set; }

        public enum ContactMode { New, Edit };
        private ContactMode _mode;
        public ContactMode Mode
        {
            get { return _mode; }
            set { _mode = value; }
        }
        public ReferralsAddPage()
        {
            InitializeComponent();
            _UserDtls = new MemberDetailsViewModel2(UserDialogs.Instance);
            this.BindingContext = _UserDtls;
            _UserDtls.GetMembershipCard();
            // Every level of this chain must be non-null by now, or the constructor throws a
            // NullReferenceException.
            this.EntGuestName.Text = _UserDtls.Me.TDKNRESP.OUTDATA.MYINFO.NAME;
            
            this.LblCardNo.Text = _UserDtls._strCardNo;
            this.LblCardExpiry.Text = _UserDtls.strMembershipExpDate;
        }

        #region Form Validation

        private StringBuilder ValidateForm()
        {
            StringBuilder strValidateList = new StringBuilder();
            // All three labels are hidden first so errors from an earlier tap don't linger; each
            // check below reshows only its own label.
            this.LblEntGuestNameError.IsVisible = this.LblEntGuestMobileError.IsVisible = this.LblEntGuestAltMobileError.IsVisible = false;
            if (EntGuestName.Text == null || EntGuestName.Text == "")
            {
                this.LblEntGuestNameError.IsVisible = true;
                this.LblEntGuestNameError.Text = "Guest name can't be blank";
                strValidateList.AppendLine(this.LblEntGuestNameError.Text);
            }
            if (EntGuestMobile.Text == null || EntGuestMobile.Text == "")
            {
                this.LblEntGuestMobileError.IsVisible = true;
                this.LblEntGuestMobileError.Text = "Guest mobile number can't be blank.";
                strValidateList.AppendLine(this.LblEntGuestMobileError.Text);
            }
            if (EntGuestMobile.Text != null && EntGuestMobile.Text != "")
            {
                // An optional +88 or 88 prefix, then 01, a digit from 3 to 9 and eight more
                // digits: "01712345678" and "+8801712345678" pass, while "01212345678" fails on
                // its third digit.
                string contactPattern = @"^(?:\+88|88)?(01[3-9]\d{8})$";
                if (!System.Text.RegularExpressions.Regex.IsMatch(EntGuestMobile.Text, contactPattern))
                {
                    this.LblEntGuestMobileError.IsVisible = true;
                    this.LblEntGuestMobileError.Text = "Guest mobile number should be 11 digits.";
                    strValidateList.AppendLine(this.LblEntGuestMobileError.Text);
                }
            }
            // The alternate number is optional, so it is checked only when filled in.
            if (EntGuestAltMobile.Text != null && EntGuestAltMobile.Text != "")
            {
                string contactPattern = @"^(?:\+88|88)?(01[3-9]\d{8})$";
                if (!System.Text.RegularExpressions.Regex.IsMatch(EntGuestAltMobile.Text, contactPattern))
                {
                    this.LblEntGuestAltMobileError.IsVisible = true;
                    this.LblEntGuestAltMobileError.Text = "Guest mobile number should be 11 digits.";
                    strValidateList.AppendLine(this.LblEntGuestAltMobileError.Text);
                }
            }
            return strValidateList;
        }
        #endregion
        private void BtnCancel_Clicked(object sender, EventArgs e)
        {
            this.Navigation.PopModalAsync();
        }

        private async void BtnAddReferral_Clicked(object sender, EventArgs e)
        {
            StringBuilder validStr = ValidateForm();
            // Any collected message means a field failed, so the method returns without submitting
            // and the error labels stay visible.
            if (validStr.Length > 0)
                return;
             await _UserDtls.RefSubmitPdaDashAsync(this.EntGuestName.Text, this.EntGuestMobile.Text, this.EntGuestAltMobile.Text);
            // The page closes only on this branch; when ErrorMessageNewRef is null it stays open.
            if (_UserDtls.ErrorMessageNewRef != null)
                {
                    _UserDtls.Dismiss();
                    await DisplayAlert(_UserDtls.ErrorHeadingNewRef, _UserDtls.ErrorMessageNewRef, "Ok");
                    
                await Navigation.PopModalAsync();
                }
        }
    }
}
