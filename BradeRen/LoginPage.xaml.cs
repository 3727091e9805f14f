/*
 * Runs the sign-in screen. The constructor sets the grid columns on tablets and starts loading the
 * login master data. The login button validates the form and sends the credentials with device and
 * location details to ApiService. On success it stores the user in Preferences and GlobalVar, then
 * replaces the app's main page with MasterPage showing HomePage. The master data call saves the
 * contact values that the call-us and join-now taps read, and keeps the record that the
 * forgot-password page receives. Both server calls are async void, so the page can be tapped
 * before they finish; until master data arrives, forgot-password gets the empty default record.
 */
using System.Linq;
using BradeRen.Helpers;
using BradeRen.Models;
using BradeRen.Pages;
using BradeRen.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeRen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        ApiService apiSerivce = new ApiService();
        /// <summary>
        /// Starts as an empty object so the forgot-password tap always has a record to pass;
        /// GetLoginMaster replaces it with the first returned record.
        /// </summary>
        MemberLoginMasterReturnObject loginMasterReturnObject = new MemberLoginMasterReturnObject();

        public LoginPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false); //This Hides the Navigation Bar

            // To get screen size
            var devWidth = (int)DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density;
            // Pixel sizes are divided by Density to get device-independent units; for example 1440
            // px at density 2 gives 720.
            var devHeight = DeviceDisplay.MainDisplayInfo.Height / DeviceDisplay.MainDisplayInfo.Density;
            var screenSize = System.Math.Sqrt(System.Math.Pow(DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density, 2) + System.Math.Pow(devHeight, 2));

            // Only tablets change the three-column grid; on other idioms the column widths are
            // left as the markup sets them.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                // Wider than 720 units: the middle column is fixed at 720 and the two star columns
                // split the rest equally, which centers the content. For example, a width of 1000
                // leaves 140 on each side.
                if (devWidth > 720)
                {
                    gridColumn0.Width = new GridLength(1, GridUnitType.Star);
                    gridColumn1.Width = new GridLength(720);
                    gridColumn2.Width = new GridLength(1, GridUnitType.Star);
                }
                else if (devWidth == 720)
                {
                    // At exactly 720 or narrower, the side columns collapse to zero and the middle
                    // column sizes to its content; this branch and the next set the same widths.
                    gridColumn0.Width = new GridLength(0);
                    gridColumn1.Width = new GridLength(0, GridUnitType.Auto);
                    gridColumn2.Width = new GridLength(0);
                }
                else
                {
                    gridColumn0.Width = new GridLength(0);
                    gridColumn1.Width = new GridLength(0, GridUnitType.Auto);
                    gridColumn2.Width = new GridLength(0);
                }
            }

            //get the data
            GetLoginMaster();

            // Resets the cached member card list each time this page is built; it runs while the
            // master data request started just above may still be pending.
            GlobalVar.GlobalMemberCardsList = null;

        }

        //Button CLick to get Login Data
        private void BtnLogin_Clicked(object sender, System.EventArgs e)
        {
            // GetLoginData is async void, so the click returns at once and errors are handled
            // inside it.
            GetLoginData();
        }

        private async void GetLoginData()
        {
            // No request is sent when either field fails; ValidateLoginForm has already updated
            // the per-field error labels.
            if (ValidateLoginForm() == false)
            {
                await DisplayAlert("Oops!", "Enter Correct Data", "Close");
                return;
            }
            else
            {
                try
                {
                    // Device ID and Firebase token come from Preferences, and the token falls back
                    // to "DONT HAVE". The user type is fixed to "M", and the coordinates are
                    // whatever GlobalVar holds at this moment.
                    MemberLogInPara loginObject = new MemberLogInPara()
                    {
                        VCharMobile = EntMobile.Text,
                        VCharPassword = EntPassword.Text,
                        VCharDeviceID = Preferences.Get("AppUniqueID", ""),
                        VCharDeviceOS = DeviceInfo.Platform.ToString() ?? "",
                        VCharUserType = "M",
                        VCharFirebaseTokenID = Preferences.Get("FirebaseToken", "DONT HAVE"),
                        VChargeolatitude = GlobalVar.GlobalUserGeolatitude,
                        VChargeolongitude = GlobalVar.GlobalUserGeolongitude,
                        VCharAppCode = "BradeRen",
                        VCharPhoneModelName = DeviceInfo.Model ?? ""
                    };

                    // A null response counts as a connection failure, a non-200 status shows the
                    // server's ErrorMessage, and a null or empty ReturnObject shows no records.
                    // Only the first record of a non-empty list is used.
                    var userData = await apiSerivce.ValidateMemberLogin(loginObject);
                    if (userData == null)
                    {
                        await DisplayAlert("Oops!", "Connection Failed", "Close");
                        return;
                    }
                    else
                    {
                        if (userData.StatusCode != 200)
                        {
                            await DisplayAlert("Oops!", userData.ErrorMessage, "Close");
                            return;
                        }
                        else if (userData.ReturnObject == null || userData.ReturnObject.Count == 0)
                        {
                            await DisplayAlert("Oops!", "No Records Found", "Close");
                            return;
                        }
                        else
                        {
                            MemberLogInReturnObject result = userData.ReturnObject.First();
                            // Token, user ID and full name go to Preferences, which keeps them
                            // across restarts, while GlobalVar holds the in-memory copy. Each name
                            // part is trimmed, so " Ann " and a null last name give "Ann ".
                            Preferences.Set("TokenID", result.TokenID);
                            Preferences.Set("UserID", result.UserID);
                            Preferences.Set("UserFullName", $"{result.FirstName?.Trim()} {result.LastName?.Trim()}");

                            GlobalVar.GlobalUserFirstName = result.FirstName;
                            GlobalVar.GlobalUserLastsName = result.LastName;
                            GlobalVar.GlobalUserFullName = $"{result.FirstName?.Trim()} {result.LastName?.Trim()}";
                            GlobalVar.GlobalUserEmail = result.UserEmail;
                            GlobalVar.GlobalUserMobileNumber = result.UserMobileNumber;
                            // The selected card ID is cleared for the new session.
                            GlobalVar.GlobalUserCardID = null;

                            var vMasterPage = new MasterPage();
                            // Replacing MainPage instead of pushing a page makes MasterPage the
                            // new root, so back navigation cannot return here. Its Detail then
                            // gets HomePage inside its own NavigationPage.
                            Xamarin.Forms.Application.Current.MainPage = vMasterPage;
                            vMasterPage.Detail = new NavigationPage(new HomePage());
                        }
                    }

                }
                catch (System.ArgumentNullException argEx)
                {
                    ValidationHelper.ShowErrorMsg("Connection Failed");
                }
                catch (System.Exception ex)
                {
                    ValidationHelper.ShowErrorMsg("Connection Failed");
                }

            }
        }
        //Button Click To Tap sign up Label
        private void TapSignUp_Tapped(object sender, System.EventArgs e)
        {
            // PushAsync is not awaited; it needs this page to be hosted in a NavigationPage, as
            // the navigation bar setting in the constructor does.
            Navigation.PushAsync(new SignUpPage());
        }

        //To get Login Master Details
        private async void GetLoginMaster()
        {
            try
            {
                // Sends the same device ID and platform string as the login request, plus the app
                // name.
                var deviceId = Preferences.Get("AppUniqueID", "");
                var deviceType = Xamarin.Essentials.DeviceInfo.Platform.ToString() ?? "";
                var appName = "BradeRen";

                var apiData = await apiSerivce.GetMemberLoginMaster(deviceId, deviceType, appName);
                if (apiData == null)
                {
                    await DisplayAlert("Oops!", "Connection Failed", "Close");
                }
                else
                {
                    if (apiData.StatusCode != 200)
                    {
                        await DisplayAlert("Oops!", apiData.ErrorMessage, "Close");
                    }
                    else
                    {
                        // A null ReturnObject becomes null through ?. and is reported the same way
                        // as an empty list.
                        var returnList = apiData.ReturnObject?.ToList();
                        if (returnList == null || returnList.Count == 0)
                        {
                            await DisplayAlert("Oops!", "No Records Master Data", "Close");
                        }
                        else
                        {
                            loginMasterReturnObject = returnList.First();
                            // The contact values go to both Preferences and GlobalVar; the tap
                            // handlers below read only the GlobalVar copies. The join-now value
                            // comes from LoginBottomImgURL.
                            Xamarin.Essentials.Preferences.Set("AppCallUsNumber", loginMasterReturnObject.CallUsNumber);
                            Xamarin.Essentials.Preferences.Set("AppEmailID", loginMasterReturnObject.EmailUsAddress);
                            Xamarin.Essentials.Preferences.Set("AppJoinNowURL", loginMasterReturnObject.LoginBottomImgURL);

                            GlobalVar.GlobalAppCallUsNumber = loginMasterReturnObject.CallUsNumber;
                            GlobalVar.GlobalAppEmailID = loginMasterReturnObject.EmailUsAddress;
                            GlobalVar.GlobalAppJoinNowURL = loginMasterReturnObject.LoginBottomImgURL;

                            // The string converts implicitly to an ImageSource: a URI for an
                            // absolute address, otherwise a file.
                            ImgLoginBanner.Source = loginMasterReturnObject.LoginTopImgScr;
                        }
                    }
                }
            }
            catch (System.ArgumentNullException argEx)
            {
                ValidationHelper.ShowErrorMsg("Connection Failed");
            }
            catch (System.Exception ex)
            {
                ValidationHelper.ShowErrorMsg("Connection Failed");
            }

        }


        //To validate data from Login Page
        private bool ValidateLoginForm()
        {
            // Both checks always run, so each field's error label is updated even when the first
            // check fails; null text is passed as an empty string.
            bool retval = true;

            if (ValidationHelper.CheckIsValidMobile(EntMobile.Text ?? "",
                                                    true,
                                                    LblEntMobileError,
                                                    "Incorrect Mobile Nubmer") == false)
            {
                retval = false;
            }

            if (ValidationHelper.CheckIsValidPassword(EntPassword.Text ?? "",
                                                    true,
                                                    LblEntPasswordError,
                                                    "Enter Valid Password") == false)
            {
                retval = false;
            }

            return retval;
        }

        private void TapJoinNow_Tapped(object sender, System.EventArgs e)
        {
            // Opens only after master data has supplied a non-empty value; the OpenAsync call is
            // not awaited.
            if (!string.IsNullOrEmpty(GlobalVar.GlobalAppJoinNowURL))
            {
                Launcher.OpenAsync(GlobalVar.GlobalAppJoinNowURL);
            }
        }

        private void TapCallUs_Tapped(object sender, System.EventArgs e)
        {
            // A null or blank number, an unsupported dialer and any other error all show the same
            // message.
            if (!string.IsNullOrEmpty(GlobalVar.GlobalAppCallUsNumber))
            {
                try
                {
                    PhoneDialer.Open(GlobalVar.GlobalAppCallUsNumber);
                }
                catch (System.ArgumentNullException argEx)
                {
                    // Number was null or white space
                    ValidationHelper.ShowErrorMsg("Call Failed");
                }
                catch (FeatureNotSupportedException fbsEx)
                {
                    // Phone Dialer is not supported on this device.
                    ValidationHelper.ShowErrorMsg("Call Failed");
                }
                catch (System.Exception ex)
                {
                    // Other error has occurred.
                    ValidationHelper.ShowErrorMsg("Call Failed");
                }
            }
        }

        private void TapEmailUs_Tapped(object sender, System.EventArgs e)
        {
            // The email draft is built inside ValidationHelper; this handler does not await it.
            ValidationHelper.DraftEmailAsync();
        }

        private void TapOpenURL_Tapped(object sender, System.EventArgs e)
        {
            // Opens a fixed address that does not depend on master data.
            Launcher.OpenAsync("http://www.sample-company.example");
        }

        private void TapForgotPassword_Tapped(object sender, System.EventArgs e)
        {
            // Passes this page's master record, which is still the empty initial instance if
            // GetLoginMaster has not succeeded.
            Navigation.PushAsync(new ForogtPasswordPage(loginMasterReturnObject));
        }
    }
}
