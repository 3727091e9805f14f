/*
 * Covers the profile page, changing the password, deleting the account, and two screens opened
 * from the card menu. The helpers find menu rows by name or by MenuValue rather than by fixed
 * position, and the tests check the Store's member and sessions as well as the page. One test
 * stops the server to see the app keep its session when the delete request cannot connect.
 */
using BradeRen.Models;
using BradeRen.Pages;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace BradeRen.Tests
{
    public class ProfileTests : AppTest
    {
        void OpenProfile()
        {
            LogIn();
            Do("menu");
            Do("pick ListViewMenu " + MenuRow("Profile"));
        }

        /// <summary>
        /// FindIndex gives -1 for a missing name, so the result is 0, which is not a valid 1-based
        /// row.
        /// </summary>
        int MenuRow(string name) =>
            Get<IItemsHost>("ListViewMenu").SourceItems.Cast<MenuItemsList>().ToList().FindIndex(m => m.MenuName == name) + 1;

        /// <summary>
        /// The new password is always Fresh123; confirm differs only when a mismatch is tested.
        /// </summary>
        void ChangePassword(string oldPassword, string confirm = "Fresh123")
        {
            OpenProfile();
            Do("tap TapChangePassword", "type EntOldPassword " + oldPassword, "type EntNewPassword Fresh123",
               "type EntConfirmNewPassword " + confirm, "tap BtnSave");
        }

        void OpenCardScreen(string pageName)
        {
            LogIn();
            Do("tap GOLD");
            // Finds the row by MenuValue, the page name the row opens, then adds one for the
            // 1-based pick.
            var menu = Get<IItemsHost>("ListViewMenu").SourceItems.Cast<MenuItemsList>().Select(m => m.MenuValue).ToList();
            Do("pick ListViewMenu " + (menu.IndexOf(pageName) + 1));
        }

        [Fact]
        public void ProfileShowsTheMembersDetails()
        {
            OpenProfile();
            Assert.IsType<ProfilePage>(Page);
            var m = Store.MemberByMobile("9876543210");
            Assert.Equal(new[] { m.FirstName, m.LastName, m.Email, m.Mobile },
                new[] { "EntFirstName", "EntLastName", "EntUserEmail", "EntUserMobile" }.Select(n => Get<Entry>(n).Text));
        }

        [Fact]
        public void AChangedPasswordIsTheOneTheNextLoginAccepts()
        {
            ChangePassword("Pass1234");
            // The trailing space is part of the app's message text.
            Assert.Equal("Password Changed Successfully ", Alert);
            Do("answer Close");
            Assert.IsType<HomePage>(Page);
            Assert.Equal("1001", Store.Sessions[Preferences.Get("TokenID", "")]);   // the new TokenID is kept
            Do("menu");
            // Logs out and back in with the new password to show the server stored it.
            Do("pick ListViewMenu " + MenuRow("Log Out"), "type EntMobile 9876543210", "type EntPassword Fresh123", "tap BtnLogin");
            Assert.IsType<HomePage>(Page);
        }

        [Fact]
        public void AWrongOldPasswordShowsTheServersMessage()
        {
            ChangePassword("Wrong999");
            Assert.Equal("Old password is incorrect", Alert);
            // The server still holds the old password after the refusal.
            Assert.Equal("Pass1234", Store.MemberByMobile("9876543210").Password);
        }

        [Fact]
        public void AMismatchedConfirmationShowsTheErrorLabelAndSendsNothing()
        {
            // The mismatch is caught on the device, so the Store keeps the old password.
            ChangePassword("Pass1234", confirm: "Fresh124");
            Assert.Equal("New Passwords Not Matching", Get<Label>("LblEntConfirmNewPasswordError").Text);
            Assert.Equal("Enter Correct Data", Alert);
            Assert.Equal("Pass1234", Store.MemberByMobile("9876543210").Password);
        }

        [Fact]
        public void DeletingTheAccountEndsTheSessionAndRefusesTheNextLogin()
        {
            OpenProfile();
            Do("tap BtnDelete", "answer Yes");
            Assert.IsType<LoginPage>(Page);
            Assert.Empty(Store.Sessions);
            Assert.Equal("", Preferences.Get("TokenID", ""));
            Do("type EntMobile 9876543210", "type EntPassword Pass1234", "tap BtnLogin");
            // The server no longer knows the member, so the same credentials now fail as
            // unregistered.
            Assert.Equal("Mobile number is not registered, please sign up", Alert);
        }

        [Fact]
        public void ADeleteThatCannotReachTheServerKeepsTheSession()
        {
            OpenProfile();
            // Stopping the server here makes the delete request fail to connect.
            Server.StopAsync().GetAwaiter().GetResult();
            Do("tap BtnDelete", "answer Yes");
            Assert.Equal("Connection Failed", Alert);
            Assert.IsType<ProfilePage>(Page);
            // The token stays on the device and the session stays on the server.
            Assert.Contains(Preferences.Get("TokenID", ""), Store.Sessions.Keys);
        }

        [Fact]
        public void AppInfoFromTheCardMenuShowsTheDevice()
        {
            OpenCardScreen("TestAppInfoPage");
            Assert.IsType<TestAppInfoPage>(Page);
            Assert.Equal("Model :" + DeviceInfo.Model, Get<Label>("lblModel").Text);
            Assert.Equal("App Name :" + AppInfo.Name, Get<Label>("lblAppName").Text);
            // The "?" fallback shows only if AppUniqueID was never stored.
            Assert.Equal("App Unique ID: " + Preferences.Get("AppUniqueID", "?"), Get<Label>("lblAppUniqueID").Text);
        }

        [Fact]
        public void PVPageFromTheCardMenuGoesBackToHome()
        {
            OpenCardScreen("PVPage");
            Assert.IsType<PVPage>(Page);
            Do("tap TapBack");
            Assert.IsType<HomePage>(Page);
        }
    }
}
