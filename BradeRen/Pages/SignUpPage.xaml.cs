/*
 * Runs a member sign-up in three server steps. ValidateSignUpForm checks the form, and then
 * SendOTP asks the server to text a code to the mobile number, keeps the returned mobile-number ID
 * and swaps the form panel for the confirmation-code panel. On code submit, ValidateOTP sends that
 * ID and the code back, and SignUpNow runs only if the server returns the same ID. SignUpNow then
 * saves the token and user details to Preferences and GlobalVar and replaces the app's main page.
 * The only state shared between the steps is the two mobile-number ID fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BradeRen.Services;
using BradeRen.Models;
using BradeRen.Helpers;

namespace BradeRen.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignUpPage : ContentPage
    {
        #region PageVariables
        /// <summary>
        /// Set from the first record of the send-OTP response and reset to "" whenever that call
        /// fails. ValidateOTP sends it to the server and compares it with the ID the server
        /// returns.
        /// </summary>
        private string strMobileNumberID;
        /// <summary>
        /// The ID returned by OTP validation. Sign-up goes ahead only when it equals
        /// strMobileNumberID, and every failure path resets it to "".
        /// </summary>
        private string strValidateMobileNumberID;
        #endregion

        #region Intialization
        public SignUpPage()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because the grid columns it resizes are created by
            // the XAML.
            SetPageUI();
            Title = "Sign Up";                                        
        }
        #endregion

        #region PageModifications
        private void SetPageUI()
        {
            // Only tablets wider than 720 get a fixed 720-unit centre column, with the two star
            // columns sharing what is left. For example, a width of 1024 gives (1024 - 720) / 2 =
            // 152 to each side.
            if (Device.Idiom == TargetIdiom.Tablet && GlobalVar.GlobalDevideScreenWidth > 720d)
            {
                gridColumn0.Width = new GridLength(1, GridUnitType.Star);
                gridColumn1.Width = new GridLength(720);
                gridColumn2.Width = new GridLength(1, GridUnitType.Star);
            }
        }
        #endregion

        #region PageEvents
        private void BtnSignUp_Clicked(object sender, EventArgs e)
        {
            // ValidateSignUpForm runs every check before returning, so all error labels are
            // refreshed even when the first field already fails.
            if (ValidateSignUpForm())
            {
                SendOTP();
            }
            else
                DisplayAlert("Oops!", "Enter Correct Data", "Close");
        }

        private void TapLogin_Tapped(object sender, EventArgs e)
        {
            // Returns to the first page of the navigation stack. The task is not awaited.
            Navigation.PopToRootAsync();
        }

        private void TapOpenURL_Tapped(object sender, EventArgs e)
        {
            Launcher.OpenAsync("http://members.example");
        }

        private void TapJoinNow_Tapped(object sender, EventArgs e)
        {
            // A null or empty join URL makes the tap do nothing.
            if (!string.IsNullOrEmpty(GlobalVar.GlobalAppJoinNowURL))
            {
                Launcher.OpenAsync(GlobalVar.GlobalAppJoinNowURL);
            }
        }

        private void TapCallUs_Tapped(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(GlobalVar.GlobalAppCallUsNumber))
            {
                try
                {
                    // Any exception from the dialer is caught by one of the three clauses below,
                    // and each shows the same "Call Failed" message.
                    PhoneDialer.Open(GlobalVar.GlobalAppCallUsNumber);
                }
                catch (ArgumentNullException anEx)
                {
                    ValidationHelper.ShowErrorMsg("Call Failed");
                }
                catch (FeatureNotSupportedException ex)
                {
                    // Phone Dialer is not supported on this device.
                    ValidationHelper.ShowErrorMsg("Call Failed");
                }
                catch (Exception ex)
                {
                    // Other error has occurred.
                    ValidationHelper.ShowErrorMsg("Call Failed");
                }
            }
        }

        private void TapEmailUs_Tapped(object sender, EventArgs e)
        {
            ValidationHelper.DraftEmailAsync();
        }
        #endregion

        #region SignUp Views
        private void TapViewTC_Tapped(object sender, EventArgs e)
        {
            Launcher.OpenAsync("http://members.example/AppSignUpTnC.html");
        }

        private void ChkTnC_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // The sign-up button is enabled only while the terms checkbox is ticked.
            if (e.Value)
            {
                BtnSignUp.IsEnabled = true;
            }
            else
            {
                BtnSignUp.IsEnabled = false;
            }
        }
        #endregion

        #region OTP General
        /// <summary>
        /// One service instance is shared by the send, validate and sign-up calls on this page.
        /// </summary>
        private ApiService apiSerivce = new ApiService();

        /// <summary>
        /// Because this is async void, BtnSignUp_Clicked does not wait for it. Errors are handled
        /// here, and on any exception the panels stay unchanged.
        /// </summary>
        private async void SendOTP()
        {
            try
            {                
                MemberSendOTPPara sendOTPPara = new MemberSendOTPPara();
                // Reads the device ID saved under "AppUniqueID", or an empty string if none has
                // been stored.
                sendOTPPara.VCharDeviceID = Preferences.Get("AppUniqueID", "");
                sendOTPPara.VCharMobileNumber = EntMobile.Text;

                var data = await apiSerivce.PostSingUpSendOTP(sendOTPPara);

                // Failure is checked in three steps: no response, a non-200 status, then an empty
                // record list. Each shows an alert, clears the stored ID and stops before the
                // panels change.
                if (data == null)
                {
                    await DisplayAlert("Oops!", "Connection Failed", "Close");
                    strMobileNumberID = "";
                    return;                                            // Exit
                }

                if (data.StatusCode != 200)
                {
                    await DisplayAlert("Oops!", data.ErrorMessage, "Close");
                    strMobileNumberID = "";
                    return;                                             // Erro From API
                }

                List<MemberSendOTPReturnObject> result = data.ReturnObject;
                if (result == null || result.Count == 0)
                {
                    await DisplayAlert("Oops!", "No Records Found", "Close");
                    strMobileNumberID = "";
                    return;                                             // No Records Found
                }

                // Only the first record's ID is kept. The confirmation-code panel appears only
                // after this ID is stored.
                strMobileNumberID = result.First().MobileNumberID;                
                StackSignup.IsVisible = false;
                StackConfirmationCode.IsVisible = true;

            }
            catch (ArgumentNullException anEx)
            {
                ValidationHelper.ShowErrorMsg("Connection Failed");
            }
            catch (Exception exc)
            {
                ValidationHelper.ShowErrorMsg("Connection Failed");
            }
        }

        #endregion


        #region FinalSignUp Views
        private void BtnCodeSubmit_Clicked(object sender, EventArgs e)
        {
            // A null entry is checked as an empty string. The helper is also given the error label
            // and message for that field.
            if (!ValidationHelper.CheckIsValidAlphaNumeric(EntConfirmationCode.Text ?? "", true, LblEntConfirmationCodeError, "Enter Correct Code"))
            {
                DisplayAlert("Oops!", "Enter Correct Code", "Close");
            }
            else
                ValidateOTP();
        }

        #endregion


        #region SignUp Section
        private async void ValidateOTP()
        {
            try
            {
                MemberOTPValidatePara vOTPPara = new MemberOTPValidatePara();
                vOTPPara.VCharDeviceID = Preferences.Get("AppUniqueID", "");
                // This is the ID saved by SendOTP. If the code is submitted after a failed send,
                // it is "".
                vOTPPara.VCharMobileNumberID = strMobileNumberID;                
                vOTPPara.VCharMobileNumber = EntMobile.Text;
                // The mobile number is read again from the entry, so it is whatever the field
                // holds at submit time.
                vOTPPara.VCharOTP = EntConfirmationCode.Text;

                var data = await apiSerivce.PostSingUpValidateOTP(vOTPPara);

                if (data == null)
                {
                    await DisplayAlert("Oops!", "Connection Failed", "Close");
                    strValidateMobileNumberID = "";
                    return;                                                 // Exit
                }

                if (data.StatusCode != 200)
                {
                    await DisplayAlert("Oops!", data.ErrorMessage, "Close");
                    strValidateMobileNumberID = "";
                    return;                                                 // Error From API
                }

                List<MemberOTPValidateReturnObject> result = data.ReturnObject;
                if (result == null || result.Count == 0)
                {
                    await DisplayAlert("Oops!", "No Records Found", "Close");
                    strValidateMobileNumberID = "";
                    return;                                                 // No Records Found
                }

                strValidateMobileNumberID = result.First().MobileNumberID;
                // For example, if SendOTP stored ID A and validation returns A, the account is
                // created. Any other ID shows "Verification Failed" and clears the validated ID.
                if (strValidateMobileNumberID == strMobileNumberID)
                {
                    SignUpNow();
                }
                else
                {
                    await DisplayAlert("Oops!", "Verification Failed, Try After sometime", "Close");
                    strValidateMobileNumberID = "";
                }
            }
            catch (ArgumentNullException anEx)
            {
                ValidationHelper.ShowErrorMsg("Connection Failed");
            }
            catch (Exception exc)
            {
                ValidationHelper.ShowErrorMsg("Connection Failed");
            }
        }

        private async void SignUpNow()
        {
            try
            {
                SignUpPara signUpPara = new SignUpPara();
                signUpPara.VCharFirstname = EntFirstName.Text;
                signUpPara.VCharLastname = EntLastName.Text;
                signUpPara.VCharUserType = "M";
                signUpPara.VCharMobile = EntMobile.Text;
                signUpPara.VCharEmail = EntEmail.Text;
                signUpPara.VCharPassword = EntPassword.Text;

                signUpPara.VCharDeviceID = Preferences.Get("AppUniqueID", "");

                // The device details below are sent along with the account fields in the same
                // request.
                signUpPara.VCharMacAddress = ValidationHelper.GetYourDeviceMacAddress();
                signUpPara.VCharDeviceModelName = DeviceInfo.Model ?? "";
                signUpPara.VCharDeviceOS = DeviceInfo.Platform.ToString() ?? "";

                // If no Firebase token has been saved, the literal "DONT HAVE" is sent instead.
                signUpPara.VCharFirebaseTokenID = Preferences.Get("FirebaseToken", "DONT HAVE");

                signUpPara.VCharAppCode = "MSEL";

                var data = await apiSerivce.PostSingUpNow(signUpPara);

                if (data == null)
                {
                    await DisplayAlert("Oops!", "Connection Failed", "Close");
                    strValidateMobileNumberID = "";
                    return;                                                 // Exit
                }

                if (data.StatusCode != 200)
                {
                    await DisplayAlert("Oops!", data.ErrorMessage, "Close");
                    strValidateMobileNumberID = "";
                    return;                                                 // Error From API
                }

                // Failures use the same three checks as the OTP steps, but an empty list here
                // reports a sign-up failure.
                List<SignUpReturnObject> result = data.ReturnObject;
                if (result == null || result.Count == 0)
                {
                    await DisplayAlert("Oops!", "SignUp Failed, Try After Sometime", "Close");
                    strValidateMobileNumberID = "";
                    return;                                                 // No Records Found
                }
                // The token, user ID and display name go into Preferences so they are kept across
                // app launches. The name is built from trimmed parts, so " Ann " and "Lee" become
                // "Ann Lee".
                Preferences.Set("TokenID", result.First().TokenID);
                Preferences.Set("UserID", result.First().UserID);
                Preferences.Set("UserFullName", $"{signUpPara.VCharFirstname.Trim()} {signUpPara.VCharLastname.Trim()}");

                // The first and last names are stored in GlobalVar untrimmed. Only the full-name
                // value is trimmed.
                GlobalVar.GlobalUserFirstName = signUpPara.VCharFirstname;
                GlobalVar.GlobalUserLastsName = signUpPara.VCharLastname;
                GlobalVar.GlobalUserFullName = $"{signUpPara.VCharFirstname.Trim()} {signUpPara.VCharLastname.Trim()}";
                GlobalVar.GlobalUserEmail = signUpPara.VCharEmail;
                GlobalVar.GlobalUserMobileNumber = signUpPara.VCharMobile;
                // The card ID is set to null so no value from an earlier session remains.
                GlobalVar.GlobalUserCardID = null;

                // Assigning MainPage drops the current navigation stack, including this page.
                // Detail is then set to a new navigation stack rooted at HomePage.
                var vMasterPage = new MasterPage();
                Xamarin.Forms.Application.Current.MainPage = vMasterPage;
                vMasterPage.Detail = new NavigationPage(new HomePage());
            }
            catch (ArgumentNullException anEx)
            {
                ValidationHelper.ShowErrorMsg("Connection Failed");
            }
            catch (Exception exc)
            {
                ValidationHelper.ShowErrorMsg("Connection Failed");
            }
        }

        /// <summary>
        /// Each check updates its own error label, and the result is false if any check fails. The
        /// checks do not stop at the first failure, so every label is refreshed.
        /// </summary>
        private bool ValidateSignUpForm()
        {
            bool IsValidateSucess = true;

            if (!ValidationHelper.CheckIsValidProfileName(EntFirstName.Text ?? "", true, LblEntFirstNameError, "Enter Correct First Name"))
            {
                IsValidateSucess = false;
            }

            if (!ValidationHelper.CheckIsValidProfileName(EntLastName.Text ?? "", true, LblEntLastNameError, "Enter Correct Last Name"))
            {
                IsValidateSucess = false;
            }

            if (!ValidationHelper.CheckIsValidEmail(EntEmail.Text ?? "", true, LblEntEmailError, "Incorrect Email Address"))
            {
                IsValidateSucess = false;
            }

            if (!ValidationHelper.CheckIsValidMobile(EntMobile.Text ?? "", true, LblEntMobileError, "Incorrect Mobile Nubmer"))
            {
                IsValidateSucess = false;
            }

            // The message shown for an invalid password says only alphanumeric values are allowed.
            if (!ValidationHelper.CheckIsValidPassword(EntPassword.Text ?? "", true, LblEntPasswordError, "Only Alphanumberic values allowed"))
            {
                IsValidateSucess = false;
            }

            // The confirmation entry is compared with the password entry, with null treated as ""
            // on both sides.
            if (!ValidationHelper.CheckIsValidTextMatch(EntConfirmPassword.Text ?? "", EntPassword.Text ?? "", LblEntConfirmPasswordError, "Password Not Matching"))
            {
                IsValidateSucess = false;
            }

            return IsValidateSucess;
        }
        #endregion
    }
}
