/*
 * Shows the signed-in user's name, email and mobile number, and lets them change their password or
 * delete their account. The name and contact fields are filled once from GlobalVar when the page
 * is built. Tapping the change-password link shows the password section. Save validates the three
 * password fields, posts the old and new passwords with the device, token and user IDs from
 * Preferences, and stores the token returned. Delete asks for confirmation, posts the request,
 * clears the stored token and user ID, and returns to the login page.
 */
using BradeRen.Helpers;
using BradeRen.Models;
using BradeRen.Services;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeRen.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfilePage : ContentPage
    {
        /// <summary>
        /// One ApiService instance is shared by the save and delete handlers.
        /// </summary>
        ApiService apiSerivce = new ApiService();
        public ProfilePage()
        {
            InitializeComponent();
            SetPageUI();
            // These values are set once in the constructor, and nothing on this page refreshes
            // them.
            EntFirstName.Text = GlobalVar.GlobalUserFirstName;
            EntLastName.Text = GlobalVar.GlobalUserLastsName;
            EntUserEmail.Text = GlobalVar.GlobalUserEmail;
            EntUserMobile.Text = GlobalVar.GlobalUserMobileNumber;
        }
        private void SetPageUI()
        {
            if (Device.Idiom == TargetIdiom.Desktop)
            {
                // The fixed layout applies only on desktop when the screen is wider than 720. The
                // centre column is pinned to 720 and the two star columns share what is left, so a
                // width of 1000 gives 140 on each side.
                if (GlobalVar.GlobalDevideScreenWidth > 720)
                {
                    StackLayoutNavigation.WidthRequest = 720;
                    gridColumn0.Width = new GridLength(1, GridUnitType.Star);
                    gridColumn1.Width = new GridLength(720);
                    gridColumn2.Width = new GridLength(1, GridUnitType.Star);
                }
            }
        }
        private void TapChangePassword_Tapped(object sender, EventArgs e)
        {
            // Nothing on this page hides the section again.
            StackChangePassword.IsVisible = true;
        }
        private void BtnCancel_Clicked(object sender, EventArgs e)
        {
            // Clears the selected card ID, then replaces the whole main page with a new MasterPage
            // whose detail is HomePage.
            GlobalVar.GlobalUserCardID = null;

            MasterPage master = new MasterPage();
            master.UpdateMenuList("");
            Application.Current.MainPage = master;
            master.Detail = new NavigationPage(new HomePage());
        }
        private async void BtnSave_Clicked(object sender, EventArgs e)
        {
            // On failure, the validator has already filled the error labels, so the alert only
            // adds a general notice.
            if (ValidateProfileUpdateForm() == false)
            {
                await DisplayAlert("Oops!", "Enter Correct Data", "Close");
                return;
            }

            try
            {
                var loginPara = new UserPasswordChangePara();
                // A missing Preferences key yields an empty string rather than null.
                loginPara.VCharDeviceID = Preferences.Get("AppUniqueID", "");
                loginPara.VCharTokenID = Preferences.Get("TokenID", "");
                loginPara.VCharUserID = Preferences.Get("UserID", "");
                loginPara.VCharUserType = "M";
                loginPara.VCharOldPassword = EntOldPassword.Text;
                loginPara.VCharNewPassword = EntNewPassword.Text;

                var result = await apiSerivce.PostUpdateProfileData(loginPara);

                // There are three failure outcomes: no result, a non-200 status that shows the
                // server's message, or an empty ReturnObject.
                if (result == null)
                {
                    await DisplayAlert("Oops!", "Connection Failed", "Close");
                    return;
                }
                else if (result.StatusCode != 200)
                {
                    await DisplayAlert("Oops!", result.ErrorMessage, "Close");
                    return;
                }

                var res = result.ReturnObject;

                if (res == null || res.Count == 0)
                {
                    await DisplayAlert("Oops!", "Data Not Found", "Close");
                    return;
                }

                // Only the first entry's token is kept, replacing the stored one so later requests
                // use it.
                Preferences.Set("TokenID", res.First().TokenID);

                await DisplayAlert("Note", "Password Changed Successfully ", "Close");

                MasterPage master = new MasterPage();
                master.UpdateMenuList("");
                Application.Current.MainPage = master;
                master.Detail = new NavigationPage(new HomePage());

            }
            catch (ArgumentNullException)
            {
                // An exception is shown through ValidationHelper rather than a page alert.
                ValidationHelper.ShowErrorMsg("Connection Failed");
            }
            catch (Exception)
            {
                ValidationHelper.ShowErrorMsg("Connection Failed");
            }

        }
        private bool ValidateProfileUpdateForm()
        {
            // Every check runs without returning early, so each error label is updated. The
            // null-coalescing makes an empty field count as empty text.
            bool isValidate = true;

            if (!ValidationHelper.CheckIsValidPassword(EntOldPassword.Text ?? "", true, LblEntOldPasswordError, "Enter Correct Password"))
            {
                isValidate = false;
            }
            if (!ValidationHelper.CheckIsValidPassword(EntNewPassword.Text ?? "", true, LblEntNewPasswordError, "Enter Correct Password"))
            {
                isValidate = false;
            }
            // The confirmation is compared against the new password, not the old one.
            if (!ValidationHelper.CheckIsValidTextMatch(EntConfirmNewPassword.Text ?? "", EntNewPassword.Text ?? "", LblEntConfirmNewPasswordError, "New Passwords Not Matching"))
            {
                isValidate = false;
            }

            return isValidate;

        }

        private void TapMenuHome_Tapped(object sender, EventArgs e)
        {
            GlobalVar.GlobalUserCardID = null;

            // Unlike the cancel button, this path does not call UpdateMenuList.
            MasterPage master = new MasterPage();
            Application.Current.MainPage = master;
            master.Detail = new NavigationPage(new HomePage());
        }

        private async void BtnDelete_Clicked(object sender, EventArgs e)
        {
            try
            {
                var loginParaAccountDelete = new MemberAccountDeletePara();
                loginParaAccountDelete.VCharDeviceID = Preferences.Get("AppUniqueID", "");
                loginParaAccountDelete.VCharTokenID = Preferences.Get("TokenID", "");
                loginParaAccountDelete.VCharUserID = Preferences.Get("UserID", "");

                // The request data is gathered first, but choosing No returns before any network
                // call.
                var isValid = await DisplayAlert("Do you want to delete account?", "Confirm Yes / No", "Yes", "No");

                if (isValid == false)
                {
                    return;
                }

                var result = await apiSerivce.PostAccountDelete(loginParaAccountDelete);

                if (result == null)
                {
                    await DisplayAlert("Oops!", "Connection Failed", "Close");
                    return;
                }
                else if (result.StatusCode != 200)
                {
                    await DisplayAlert("Oops!", result.ErrorMessage, "Close");
                    return;
                }

                // AppUniqueID is kept. The master page is discarded in favour of a new login
                // navigation stack.
                Preferences.Remove("TokenID");
                Preferences.Remove("UserID");

                Application.Current.MainPage = new NavigationPage(new LoginPage());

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
    }
}
