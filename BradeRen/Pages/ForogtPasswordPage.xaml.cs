/*
 * Runs a three-step password reset on one page. First the mobile number is checked and sent to
 * request a code, then the code is checked, then a new password is posted. Each step is an async
 * void method that a click handler starts without awaiting, and on success it changes which of
 * three stacks is visible. The token and user ID from each server response are kept in two fields
 * and sent with the next request, so the steps only work in order. The other tap handlers open a
 * join link, the phone dialer or an email draft.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeRen.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForogtPasswordPage : ContentPage
    {
        /// <summary>
        /// Holds the token from the latest successful server step. It is cleared when sending the
        /// code or updating the password fails, but kept when code validation fails.
        /// </summary>
        private string strTokenID;
        /// <summary>
        /// Holds the user ID from the latest successful response; it is only ever overwritten,
        /// never cleared.
        /// </summary>
        private string strUserID;
        Services.ApiService apiSerivce = new Services.ApiService();

        /// <summary>
        /// The login object argument is neither stored nor read, so the page starts with the stack
        /// visibility set in XAML.
        /// </summary>
        public ForogtPasswordPage(Models.MemberLoginMasterReturnObject loginMasterReturnObject)
        {
            InitializeComponent();
            SetPageUI();
            Title = "Forgot Password";
        }

        private void SetPageUI()
        {
            // On tablets wider than 720 units the middle column is fixed at 720 and the side
            // columns share the rest equally; a 1024-wide screen leaves 152 on each side.
            // Otherwise the XAML widths stay.
            if (Device.Idiom == TargetIdiom.Tablet && Helpers.GlobalVar.GlobalDevideScreenWidth > 720)
            {
                gridColumn0.Width = new GridLength(1, GridUnitType.Star);
                gridColumn1.Width = new GridLength(720);
                gridColumn2.Width = new GridLength(1, GridUnitType.Star);
            }
        }

        private void TapOpenURL_Tapped(object sender, EventArgs e)
        {
            // Launches only when the global join URL is set; OpenAsync is not awaited, so any
            // launch failure goes unobserved here.
            if (!string.IsNullOrEmpty(Helpers.GlobalVar.GlobalAppJoinNowURL))
            {
                Launcher.OpenAsync(Helpers.GlobalVar.GlobalAppJoinNowURL);
            }
        }

        private void TapJoinNow_Tapped(object sender, EventArgs e)
        {
            // Reads the join URL from Preferences instead of the global value, and does not check
            // it first.
            Launcher.OpenAsync(Preferences.Get("AppJoinNowURL", ""));
        }

        private void TapCallUs_Tapped(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(Helpers.GlobalVar.GlobalAppCallUsNumber))
            {
                try
                {
                    // Every exception from the dialer, including an unsupported device, produces
                    // the same "Call Failed" message.
                    PhoneDialer.Open(Helpers.GlobalVar.GlobalAppCallUsNumber);
                }                
                catch (ArgumentNullException anEx)
                {
                    // Number was null or white space
                    Helpers.ValidationHelper.ShowErrorMsg("Call Failed");
                }
                catch (FeatureNotSupportedException ex)
                {
                    // Phone Dialer is not supported on this device.
                    Helpers.ValidationHelper.ShowErrorMsg("Call Failed");
                }
                catch (Exception ex)
                {
                    // Other error has occurred.
                    Helpers.ValidationHelper.ShowErrorMsg("Call Failed");
                }
            }
        }

        private void TapEmailUs_Tapped(object sender, EventArgs e)
        {
            Helpers.ValidationHelper.DraftEmailAsync();
        }

        private void BtnMobileSubmit_Clicked(object sender, EventArgs e)
        {
            // Null text is turned into an empty string before validation, and a failed check
            // returns before any request is made.
            if (!Helpers.ValidationHelper.CheckIsValidMobile(EntMobile.Text ?? "", true, LblEntMobileError, "Enter Valid Mobile Number"))
            {
                DisplayAlert("Oops!", "Enter Correct Code", "Close");
                return;
            }
            // Not awaited, so the handler returns at once while the request runs on; another tap
            // can start a second request.
            ForgotPWSendOTP();
        }

        async private void ForgotPWSendOTP()
        {
            try
            {
                Models.MemForgotPwdSendOTPPara paraObject = new Models.MemForgotPwdSendOTPPara();
                // The stored unique device ID is sent with each of the three requests on this
                // page.
                paraObject.VCharDeviceID = Preferences.Get("AppUniqueID", "");
                paraObject.VCharMobileNumber = EntMobile.Text;

                Models.MemForgotPwdSendOTP returnObject = await apiSerivce.PostForgotPWSendOTP(paraObject);
                // Failures are checked in order: no response, a non-200 status (the server's
                // ErrorMessage is shown), then an empty result list. Each clears the token and
                // leaves the mobile step showing.
                if (returnObject == null)
                {
                    await DisplayAlert("Oops!", "Connection Failed", "Close");
                    strTokenID = "";
                    return;
                }
                if (returnObject.StatusCode != 200)
                {
                    await DisplayAlert("Oops!", returnObject.ErrorMessage, "Close");
                    strTokenID = "";
                    return;
                }

                List<Models.MemForgotPwdSendOTPReturnObject> objList = returnObject.ReturnObject;
                if (objList == null || objList.Count == 0)
                {
                    await DisplayAlert("Oops!", "No Records Found", "Close");
                    strTokenID = "";
                    return;
                }

                // Only the first list entry is used; its token and user ID are passed to the
                // validation request.
                strTokenID = objList.First().TokenID;
                strUserID = objList.First().UserID;
                // Moves from the mobile-number step to the confirmation-code step.
                StackSetNewPassword.IsVisible = false;
                StackConfirmationCode.IsVisible = true;
                StackMobileNumber.IsVisible = false;
            }
            catch (ArgumentNullException innerEx)
            {
                // Both catch blocks show the same message, and the token keeps whatever value it
                // had.
                Helpers.ValidationHelper.ShowErrorMsg("Connection Failed");
            }
            catch (Exception ex)
            {
                Helpers.ValidationHelper.ShowErrorMsg("Connection Failed");
            }
        }

        private void BtnCodeSubmit_Clicked(object sender, EventArgs e)
        {
            // Follows the same pattern as the mobile step, but with an alphanumeric check on the
            // code.
            if (!Helpers.ValidationHelper.CheckIsValidAlphaNumeric(EntConfirmationCode.Text ?? "", true, LblEntConfirmationCodeError, "Enter Correct Code"))
            {
                DisplayAlert("Oops!", "Enter Correct Code", "Close");
                return;
            }
            ValidateOTP();
        }

        async private void ValidateOTP()
        {
            try
            {
                Models.MemForgotPwdValidateOTPPara paraObject = new Models.MemForgotPwdValidateOTPPara();
                paraObject.VCharDeviceID = Preferences.Get("AppUniqueID", "");
                // The token and user ID must come from a successful send step; if there was none,
                // these are null or the cleared value.
                paraObject.VCharTokenID = strTokenID;
                paraObject.VCharUserID = strUserID;
                paraObject.VCharMobileNumber = EntMobile.Text;
                paraObject.VCharOTP = EntConfirmationCode.Text;

                Models.MemForgotPwdValidateOTP returnObject = await apiSerivce.PostForgotPWValidateOTP(paraObject);
                if (returnObject == null)
                {
                    await DisplayAlert("Oops!", "Connection Failed", "Close");
                    return;
                }
                // Failures here return without clearing the token, so the same token is sent on a
                // retry.
                if (returnObject.StatusCode != 200)
                {
                    await DisplayAlert("Oops!", returnObject.ErrorMessage, "Close");
                    return;
                }

                List<Models.MemForgotPwdValidateOTPReturnObject> objList = returnObject.ReturnObject;
                if (objList == null || objList.Count == 0)
                {
                    await DisplayAlert("Oops!", "Verification Failed, Try After sometime", "Close");
                    return;
                }

                // The server's reply replaces the pair from the send step, and the password update
                // uses this new pair.
                strTokenID = objList.First().TokenID;
                strUserID = objList.First().UserID;
                // A non-empty returned token counts as success and opens the new-password step.
                if (!string.IsNullOrEmpty(strTokenID))
                {
                    StackSetNewPassword.IsVisible = true;
                    StackConfirmationCode.IsVisible = false;
                    StackMobileNumber.IsVisible = false;
                }                    
                else
                {
                    await DisplayAlert("Oops!", "Verification Failed, Try After sometime", "Close");
                }
            }
            catch (ArgumentNullException innerEx)
            {
                Helpers.ValidationHelper.ShowErrorMsg("Connection Failed");
            }
            catch (Exception ex)
            {
                Helpers.ValidationHelper.ShowErrorMsg("Connection Failed");
            }
        }

        private void TapResendCode_Tapped(object sender, EventArgs e)
        {
            // Resending asks for a new code and replaces the stored token and user ID; if the
            // resend fails, the token is cleared.
            ForgotPWSendOTP();
        }

        private void BtnNewPasswordSubmit_Clicked(object sender, EventArgs e)
        {
            // The flag starts true and any failed check clears it, so true means both checks
            // passed. Both checks always run, so each validator gets its label and message.
            bool boolIsError = true;
            if (!Helpers.ValidationHelper.CheckIsValidPassword(EntNewPassword.Text ?? "", true, LblEntNewPasswordError, "Only Alphanumberic values allowed"))
            {
                boolIsError = false;
            }
            // Compares the confirmation text with the new password, with both null values turned
            // into empty strings.
            if (!Helpers.ValidationHelper.CheckIsValidTextMatch(EntConfirmationPassword.Text ?? "", EntNewPassword.Text ?? "", LblEntConfirmationPasswordError, "Password Not Matching"))
            {
                boolIsError = false;
            }
            if (boolIsError)
            {
                UpdateNewPassword();
            }
            else
            {
                DisplayAlert("Oops!", "Enter Correct Values", "Close");
            }
        }

        async private void UpdateNewPassword()
        {
            try
            {
                Models.MemForgotPwdUpdatePara paraObject = new Models.MemForgotPwdUpdatePara();
                paraObject.VCharDeviceID = Preferences.Get("AppUniqueID", "");
                // Sends the token and user ID returned by the validation step.
                paraObject.VCharTokenID = strTokenID;
                paraObject.VCharUserID = strUserID;
                paraObject.VCharPassword = EntNewPassword.Text;
                
                Models.MemForgotPwdUpdate returnObject = await apiSerivce.PostForgotPWSetNewPW(paraObject);
                if (returnObject == null)
                {
                    await DisplayAlert("Oops!", "Connection Failed", "Close");
                    strTokenID = "";
                    return;
                }
                if (returnObject.StatusCode != 200)
                {
                    await DisplayAlert("Oops!", returnObject.ErrorMessage, "Close");
                    strTokenID = "";
                    return;
                }

                List<Models.MemForgotPwdUpdateReturnObject> objList = returnObject.ReturnObject;
                if (objList == null || objList.Count == 0)
                {
                    await DisplayAlert("Oops!", "Password Update Failed, Try After sometime", "Close");
                    strTokenID = "";
                    return;
                }

                // A non-empty token in the response counts as success. The alert then shows the
                // response's ErrorMessage text, and the page stack pops back to its root.
                strTokenID = objList.First().TokenID;
                strUserID = objList.First().UserID;
                if (!string.IsNullOrEmpty(strTokenID))
                {
                    await DisplayAlert("Oops!", returnObject.ErrorMessage, "Close");
                    await Navigation.PopToRootAsync();
                    return;
                }
                // Reached only when the response has an empty token, which is reported as a
                // failure.
                await DisplayAlert("Oops!", "Verification Failed, Try After sometime", "Close");
                strTokenID = "";
            }
            catch (ArgumentNullException innerEx)
            {
                // Any exception from the request ends here with a generic message, and the token
                // is not cleared on this path.
                Helpers.ValidationHelper.ShowErrorMsg("Connection Failed");
            }
            catch (Exception ex)
            {
                Helpers.ValidationHelper.ShowErrorMsg("Connection Failed");
            }
        }
    }
}
