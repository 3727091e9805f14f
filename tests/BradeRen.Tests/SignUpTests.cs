/*
 * Covers member sign-up with an SMS code and the forgotten-password reset, each started from a
 * fresh install, against the store that issues codes and holds members and sessions. FillSignUp
 * fills every field and ticks the terms before submitting. The confirmation matches the password
 * unless a test passes another value. The code typed afterwards is read back from Store.OtpFor.
 * Refusals are shown by the server's alert, by the absence of a code or member in the store, and
 * by the form staying visible.
 */
using BradeRen.Pages;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace BradeRen.Tests
{
    public class SignUpTests : AppTest
    {
        void FillSignUp(string mobile, string confirm = "Secret12")
        {
            StartInstalled();
            // The confirmation defaults to the password, so only a test that passes another value
            // trips the mismatch check.
            Do("tap Sign Up", "type EntFirstName Ravi", "type EntLastName Kumar", "type EntEmail ravi@mail.example",
               "type EntMobile " + mobile, "type EntPassword Secret12", "type EntConfirmPassword " + confirm,
               "pick ChkTnC", "tap BtnSignUp");
        }

        void RequestPasswordCode(string mobile)
        {
            StartInstalled();
            Do("tap Forgot Password?", "type EntMobile " + mobile, "tap BtnMobileSubmit");
        }

        [Fact]
        public void SignUpWithTheSmsCodeStartsTheNewMembersSession()
        {
            FillSignUp("9000000001");
            // The valid code is read from the store for this mobile, so the test never hardcodes
            // it.
            Do("type EntConfirmationCode " + Store.OtpFor("9000000001"), "tap BtnCodeSubmit");
            var member = Store.MemberByMobile("9000000001");
            Assert.Equal(("Ravi", "Secret12"), (member.FirstName, member.Password));
            Assert.IsType<MasterPage>(Application.Current.MainPage);
            Assert.IsType<AddCardPage>(Page);   // HomePage sends a member without cards to add one
            Assert.Equal(member.UserID, Preferences.Get("UserID", ""));
            // The saved TokenID must key a store session belonging to the new member, proving a
            // live login rather than just stored preferences.
            Assert.Equal(member.UserID, Store.Sessions[Preferences.Get("TokenID", "")]);
        }

        [Fact]
        public void TermsAndFooterTapsGoToTheDevice()
        {
            StartInstalled();
            Do("tap Sign Up", "tap TapViewTC", "tap TapCallUs", "tap TapEmailUs");
            // Each tap records one device request, in tap order; the email request carries an
            // empty subject and body.
            Assert.Equal(new[] { "launcher: http://members.example/AppSignUpTnC.html", "dialer: " + Store.LoginMaster.CallUsNumber,
                "email: to " + Store.LoginMaster.EmailUsAddress + "; subject ; body " }, DeviceRequests.Snapshot());
        }

        [Fact]
        public void AWrongCodeShowsTheServersMessageAndCreatesNoMember()
        {
            FillSignUp("9000000001");
            Do("type EntConfirmationCode 000000", "tap BtnCodeSubmit");
            Assert.Equal("Invalid OTP, please check the code sent to your mobile", Alert);
            Assert.Null(Store.MemberByMobile("9000000001"));
            Assert.IsType<SignUpPage>(Page);
        }

        [Fact]
        public void AMobileAlreadyRegisteredIsRefusedWithoutACode()
        {
            // This mobile belongs to the seeded member that other tests log in with.
            FillSignUp("9876543210");
            Assert.Equal("This mobile number is already registered, please login", Alert);
            // A null OTP means the server issued no code for the refused number.
            Assert.Null(Store.OtpFor("9876543210"));
        }

        [Fact]
        public void ARefusedCodeRequestKeepsTheFormOpen()
        {
            FillSignUp("9876543210");
            Assert.True(Get<StackLayout>("StackSignup").IsVisible);
            Assert.False(Get<StackLayout>("StackConfirmationCode").IsVisible);
        }

        [Fact]
        public void AConfirmationThatDoesNotMatchShowsTheErrorLabelAndSendsNothing()
        {
            FillSignUp("9000000001", confirm: "Secret13");
            Assert.Equal("Password Not Matching", Get<Label>("LblEntConfirmPasswordError").Text);
            Assert.Equal("Enter Correct Data", Alert);
            Assert.Null(Store.OtpFor("9000000001"));
        }

        [Fact]
        public void ForgotPasswordSetsThePasswordTheNextLoginAccepts()
        {
            RequestPasswordCode("9876543210");
            // Steps follow the page's order: the code is submitted first, then the new password is
            // typed twice.
            Do("type EntConfirmationCode " + Store.OtpFor("9876543210"), "tap BtnCodeSubmit",
               "type EntNewPassword NewPass99", "type EntConfirmationPassword NewPass99", "tap BtnNewPasswordSubmit");
            Assert.Equal("Your password has been changed, please login with the new password", Alert);
            Do("answer Close");
            Assert.IsType<LoginPage>(Page);
            // Pass1234 is the seeded password; it must now be refused, while the new one is
            // accepted.
            Do("type EntMobile 9876543210", "type EntPassword Pass1234", "tap BtnLogin");
            Assert.Equal("Invalid mobile number or password", Alert);
            Do("answer Close", "type EntPassword NewPass99", "tap BtnLogin");
            Assert.IsType<HomePage>(Page);
        }

        [Fact]
        public void ForgotPasswordForAnUnknownMobileShowsTheServersMessage()
        {
            RequestPasswordCode("9000000099");
            Assert.Equal("Mobile number is not registered", Alert);
            Assert.False(Get<StackLayout>("StackConfirmationCode").IsVisible);
        }
    }
}
