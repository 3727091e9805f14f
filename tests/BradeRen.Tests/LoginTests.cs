/*
 * Covers the first-start server setup, logging in and out, and a restart with a saved session,
 * checking the page shown, the preferences written and the sessions the server holds. Tests that
 * change the seed member or card do so through Store before LogIn, so the app receives the changed
 * data.
 */
using BradeRen.Pages;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace BradeRen.Tests
{
    public class LoginTests : AppTest
    {
        [Fact]
        public void FirstStartAsksForTheServerAndLoadsTheLoginMaster()
        {
            Screen.Start();
            Assert.IsType<ChangeIPPage>(Page);
            // answer fills the address prompt that SET SERVER URL opens.
            Do("tap SET SERVER URL", "answer " + Url);
            Assert.IsType<LoginPage>(Page);
            Assert.Equal(Url + "/", Constants.BaseIPURL);
            Assert.True(Preferences.Get(Constants.AppInstalled, false));
            Assert.Equal(Store.LoginMaster.CallUsNumber, Preferences.Get("AppCallUsNumber", ""));
            Do("tap TapCallUs");
            Assert.Contains("dialer: " + Store.LoginMaster.CallUsNumber, DeviceRequests.Log);
        }

        [Fact]
        public void LoginShowsTheMembersOwnCards()
        {
            LogIn();
            Assert.IsType<MasterPage>(Application.Current.MainPage);
            Assert.IsType<HomePage>(Page);
            var cards = Get<IItemsHost>("CardView1").SourceItems.Cast<Models.MemberCards>().Select(c => c.UserCardID);
            // The home list must match the server's cards for member 1001, in Store order.
            Assert.Equal(Store.Cards.Where(c => c.UserID == "1001").Select(c => c.UserCardID), cards);
            Assert.Equal("1001", Preferences.Get("UserID", ""));
            // The saved TokenID must be a session the server issued.
            Assert.Contains(Preferences.Get("TokenID", ""), Store.Sessions.Keys);
        }

        [Fact]
        public void ACardWithNoColoursShowsInTheDefaultColours()
        {
            var card = Store.Cards.Single(c => c.UserCardID == "5001");
            // Both colours are nulled to check the fallback to white text on a translucent dark
            // background.
            card.CardTextColor = card.CardTextBackColor = null;
            LogIn();
            Assert.IsType<HomePage>(Page);
            var gold = Get<IItemsHost>("CardView1").SourceItems.Cast<Models.MemberCards>().First();
            Assert.Equal((Color.FromHex("#FFFFFF"), Color.FromHex("#59141414")), (gold.CardNameColor, gold.CardBackgroundColor));
        }

        [Fact]
        public void WrongPasswordShowsTheServersMessage()
        {
            LogIn(password: "Wrong123");
            Assert.IsType<LoginPage>(Page);
            Assert.Equal("Invalid mobile number or password", Alert);
            Assert.Empty(Store.Sessions);
        }

        [Fact]
        public void AMemberWithoutALastNameLogsIn()
        {
            Store.MemberByMobile("9876543210").LastName = null;
            LogIn();
            Assert.IsType<HomePage>(Page);
        }

        [Fact]
        public void EmptyMobileShowsTheErrorLabelAndSendsNothing()
        {
            // An empty mobile fails the check on the device, so no login reaches the server and no
            // session exists.
            LogIn(mobile: "");
            Assert.True(Get<Label>("LblEntMobileError").IsVisible);
            Assert.Equal("Enter Correct Data", Alert);
            Assert.Empty(Store.Sessions);
        }

        [Fact]
        public void LogOutEndsTheSessionOnServerAndDevice()
        {
            LogIn();
            Do("menu");
            // ItemElements.Count picks the last row of the menu, the log-out row.
            Do("pick ListViewMenu " + Get<IItemsHost>("ListViewMenu").ItemElements.Count);
            Assert.IsType<LoginPage>(Page);
            Assert.Empty(Store.Sessions);
            Assert.Equal("", Preferences.Get("TokenID", ""));
        }

        [Fact]
        public void StartWithASessionSkipsTheLogin()
        {
            LogIn();
            // Starts again with the stored token; the server still holds that session, so the app
            // goes straight to Home.
            Screen.Start();
            Assert.IsType<HomePage>(Page);
        }
    }
}
