/*
 * Lets the member edit their first and last name and change their password through APIMethods.
 * Validation and confirmation use dialogs. After a save, the page is rebuilt as a new root page.
 */
using Newtonsoft.Json;
using BradeRen.Model;
using BradeRen.Utilities;
using BradeRen.Utilities.SingletonConfig;
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeRen.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MemberDetailsPage : ContentPage
    {
        public MemberDetailsPage()
        {
            InitializeComponent();            
        }

        /// <summary>
        /// The checks run in order and stop at the first failure, so only one alert is shown. First
        /// name is checked before last name.
        /// </summary>
        async void SaveDetailsOnClick(object sender, EventArgs e)
        {
            if(String.IsNullOrEmpty(TxtFirstName.Text))
            {
                await DisplayAlert("Attention", "Please enter member first name", "OK");
            }
            else if(String.IsNullOrEmpty(TxtLastName.Text))
            {
                await DisplayAlert("Attention", "Please enter member last name", "OK");
            }
            else
            {
                await APIMethods.UpdateMemberDetails(TxtFirstName.Text, TxtLastName.Text);
                // A prompt dialog serves as the success notice. Whatever is typed or chosen in it
                // is discarded.
                await DisplayPromptAsync("Updated", "Personal details updated successfully", "OK");
                // The page is replaced by a fresh instance rather than refreshed in place, and the
                // navigation stack is reset.
                Application.Current.MainPage = new NavigationPage(new MemberDetailsPage());
            }
        }

        private void TapBack_Tapped(object sender, EventArgs e)
        {
            Application.Current.MainPage = new NavigationPage(new HomePage());
        }
               

        async void TapEditPassword_Tapped(object sender, EventArgs e)
        {
            // A maximum length of -1 means no length limit. Cancel yields null, so cancelling or
            // leaving any of the three prompts empty ends the flow silently, with no call and no
            // alert.
            string oldPassword = await DisplayPromptAsync("Attention", "Please enter your old Password","OK","Cancel","",-1,Keyboard.Plain);
            if(!String.IsNullOrEmpty(oldPassword))
            {
                string newPassword = await DisplayPromptAsync("Attention", "Please enter your new Password", "OK", "Cancel", "", -1, Keyboard.Plain);
                if (!String.IsNullOrEmpty(newPassword))
                {
                    string confirmPassword = await DisplayPromptAsync("Attention", "Please confirm your new Password", "OK", "Cancel", "", -1, Keyboard.Plain);
                    if (!String.IsNullOrEmpty(confirmPassword))
                    {
                        // The new password and its confirmation are compared exactly, with case
                        // counting. A mismatch stops before any API call.
                        if(newPassword != confirmPassword)
                        {
                            await DisplayAlert("Attention", "New Password and Confirm Passwords do not match", "OK");
                        }
                        else
                        {
                            bool operationSuccess = await APIMethods.UpdatePassword(oldPassword, newPassword);
                            if (operationSuccess)
                            {
                                await DisplayAlert("Updated", "Password updated successfully", "OK");
                            }
                            else
                            {
                                // Any false result from UpdatePassword is reported as a wrong old
                                // password.
                                await DisplayAlert("Attention", "Incorrect old password", "OK");
                            }
                        }
                    }
                }
            }
            
        }
    }
}
