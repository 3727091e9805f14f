/*
 * UI helpers for alerts, email drafting and form validation. Each check method returns whether the
 * input passes and, through SetError, either shows the message in the given error label or hides
 * that label, so one call both checks and updates the form. Text checks share one rule: empty or
 * null text passes only when the field is not required; otherwise a regex or a date parse decides.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BradeRen.Helpers
{
    public static class ValidationHelper
    {
        //Show message to the user
        public static void ShowErrorMsg(string message)
        {
            // Not awaited, so the caller continues before the alert closes; a MainPage must
            // already be set.
            Application.Current.MainPage.DisplayAlert("Oops!", message, "Close");
        }

        //Open the device's mail with the app's email address
        public static async Task DraftEmailAsync()
        {
            try
            {
                // Addressed to the email address from the login master data held in GlobalVar; the
                // subject and body start empty.
                var message = new EmailMessage
                {
                    Subject = "",
                    Body = "",
                    To = new List<string> { GlobalVar.GlobalAppEmailID }
                };
                await Email.ComposeAsync(message);
            }
            catch (Exception ex)
            {
                // Email is not supported on this device or other error
                ShowErrorMsg("Email Failed");
            }
        }

        /// <summary>
        /// Returns the first non-empty physical address of a non-loopback interface, in enumeration
        /// order, as hex digits without separators. Returns an empty string if there is none.
        /// </summary>
        public static string GetYourDeviceMacAddress()
        {
            string macAddress = "";
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (macAddress == "" && nic.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                {
                    macAddress = nic.GetPhysicalAddress().ToString();
                }
            }
            return macAddress;
        }

        //Mobile number: 10 digits
        public static bool CheckIsValidMobile(string text, bool required, Label errorLabel, string message)
        {
            // Exactly ten ASCII digits: "9876543210" passes, while "+919876543210" and "98765
            // 43210" fail.
            return CheckIsValid(text, required, errorLabel, message, @"^[0-9]{10}$");
        }

        public static bool CheckIsValidEmail(string text, bool required, Label errorLabel, string message)
        {
            return CheckIsValid(text, required, errorLabel, message, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }

        //Names: letters and spaces
        public static bool CheckIsValidProfileName(string text, bool required, Label errorLabel, string message)
        {
            // Only ASCII letters and spaces, so names with accents or hyphens fail.
            return CheckIsValid(text, required, errorLabel, message, @"^[a-zA-Z ]+$");
        }

        //Passwords: alphanumeric values only
        public static bool CheckIsValidPassword(string text, bool required, Label errorLabel, string message)
        {
            return CheckIsValid(text, required, errorLabel, message, @"^[a-zA-Z0-9]+$");
        }

        public static bool CheckIsValidAlphaNumeric(string text, bool required, Label errorLabel, string message)
        {
            return CheckIsValid(text, required, errorLabel, message, @"^[a-zA-Z0-9]+$");
        }

        //Whole numbers: digits only
        public static bool CheckIsValidNumber(string text, bool required, Label errorLabel, string message)
        {
            return CheckIsValid(text, required, errorLabel, message, @"^[0-9]+$");
        }

        public static bool CheckIsValidDate(string text, bool required, Label errorLabel, string message)
        {
            // Parsed with the invariant culture, which reads slashed dates month first, so a
            // day-first value whose day is above 12 fails.
            bool isValid = string.IsNullOrEmpty(text)
                ? !required
                : DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out _);
            return SetError(isValid, errorLabel, message);
        }

        //Text must be the same as matchText (e.g. confirm password)
        public static bool CheckIsValidTextMatch(string text, string matchText, Label errorLabel, string message)
        {
            // Ordinal string equality with no required check; two nulls count as a match.
            return SetError(text == matchText, errorLabel, message);
        }

        //Picker must have an item selected
        public static bool CheckIsPickerSelectIndexEmpty(int selectedIndex, Label errorLabel, string message)
        {
            // A picker reports -1 when nothing is selected, so any index from 0 up passes.
            return SetError(selectedIndex >= 0, errorLabel, message);
        }

        private static bool CheckIsValid(string text, bool required, Label errorLabel, string message, string pattern)
        {
            bool isValid = string.IsNullOrEmpty(text)
                ? !required
                : Regex.IsMatch(text, pattern);
            return SetError(isValid, errorLabel, message);
        }

        //Show the message in the error label when not valid, hide it when valid
        private static bool SetError(bool isValid, Label errorLabel, string message)
        {
            if (isValid)
            {
                errorLabel.IsVisible = false;
            }
            else
            {
                errorLabel.IsVisible = true;
                // The text is set only on failure; a hidden label keeps its last message.
                errorLabel.Text = message;
            }
            return isValid;
        }
    }
}
