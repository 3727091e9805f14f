/*
 * Covers member cards: adding one with an activation code, opening a card's dashboard and discount
 * popup, and following card-menu rows of HTML, URL and screen types. Each test logs in through
 * AppTest, sometimes after editing the server's Store seed, then drives the Screen and checks both
 * the page shown and the Store. In the seed, member 1001 owns GOLD (5001) and DINE (5002), while
 * 9123456780 (member 1002) owns no card and card 5003 has no owner until it is added.
 */
using BradeRen.Helpers;
using BradeRen.Pages;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace BradeRen.Tests
{
    public class CardTests : AppTest
    {
        /// <summary>
        /// Logs in as the member with no card, which lands on AddCardPage, then fills in and
        /// submits its form.
        /// </summary>
        void AddCard(string cardNo, string code)
        {
            LogIn("9123456780", "Welcome1");
            Do("type EntShortName Club", "type EntCardNo " + cardNo, "type EntActivationCode " + code, "tap BtnAddCard");
        }

        [Fact]
        public void AMemberWithNoCardIsAskedToAddOne()
        {
            LogIn("9123456780", "Welcome1");
            Assert.IsType<MasterPage>(Application.Current.MainPage);
            Assert.IsType<AddCardPage>(Page);
        }

        [Fact]
        public void AddingACardShowsItOnHomeAndInTheMenu()
        {
            AddCard("400020003003", "FREE03");
            Assert.IsType<HomePage>(Page);
            var card = Assert.Single(Get<IItemsHost>("CardView1").SourceItems.Cast<Models.MemberCards>());
            Assert.Equal(("5003", "Club"), (card.UserCardID, card.CardShortName));
            // The server assigns the card to the logged-in member, so the Store is checked as well
            // as the screen.
            Assert.Equal("1002", Store.Cards.Single(c => c.UserCardID == "5003").UserID);
            Do("menu");
            Assert.Contains("Club", Get<IItemsHost>("ListViewMenu").SourceItems.Cast<Models.MenuItemsList>().Select(m => m.MenuName));
        }

        [Fact]
        public void AWrongActivationCodeShowsTheServersMessage()
        {
            AddCard("400020003003", "FREE04");
            Assert.IsType<AddCardPage>(Page);
            Assert.Equal("Invalid activation code", Alert);
            // A refused code must leave the card with no owner on the server.
            Assert.Null(Store.Cards.Single(c => c.UserCardID == "5003").UserID);
        }

        [Fact]
        public void TappingACardOpensItsDashboardWithTheCardsOwnFigures()
        {
            LogIn();
            Do("tap DINE");
            Assert.IsType<CardDashbordPage>(Page);
            Assert.Equal("5002", GlobalVar.GlobalUserCardID);
            string L(string name) => Get<Label>(name).Text;
            // These figures are DINE's, not GOLD's, which shows the dashboard loads the card that
            // was tapped.
            Assert.Equal(new[] { "01-Aug-2023", "2", "5100.00", "765.00", "2", "0", "1" },
                new[] { L("LblMemberSince"), L("LblTotalVisits"), L("LblTotalSpends"), L("LblTotalDiscounts"),
                        L("LblVouchersCount"), L("LblRedemptionsCount"), L("LblNotificationsCount") });
        }

        [Fact]
        public void TheDiscountPopupShowsTheCardsCodeAndCloses()
        {
            LogIn();
            Do("tap GOLD", "tap TapCardDiscounts");
            Assert.True(Get<StackLayout>("popupCardDiscount").IsVisible);
            Assert.Equal("GLD-25-3001", Get<Label>("LblPopupDiscountCode").Text);
            Assert.Equal("400020003001", Get<Label>("LblPopupCardNo").Text);
            Do("tap TapCardDiscount");
            Assert.False(Get<StackLayout>("popupCardDiscount").IsVisible);
        }

        [Fact]
        public void AnHtmMenuRowShowsTheServersHtml()
        {
            LogIn();
            // pick takes a 1-based row; in the seed, GOLD's menu rows 4 and 5 are the HTM row and
            // the URL row.
            Do("tap GOLD", "pick ListViewMenu 4");
            Assert.IsType<WebViewPage>(Page);
            Assert.Equal(Store.HtmlContents["ABOUT"], ((HtmlWebViewSource)Get<WebView>("WebHTML").Source).Html);
        }

        [Fact]
        public void AUrlMenuRowGoesToTheLauncher()
        {
            LogIn();
            Do("tap GOLD", "pick ListViewMenu 5");
            Assert.Contains("launcher: https://members.example/programme", DeviceRequests.Log);
        }

        [Fact]
        public void ARefusedSessionShowsTheServersMessage()
        {
            LogIn();
            // Clearing sessions makes the saved token unknown to the server, so the restart has to
            // show the server's refusal.
            Store.Sessions.Clear();
            Screen.Start();
            Assert.IsType<HomePage>(Page);
            Assert.Equal("Your session has expired, please login again", Alert);
        }

        [Fact]
        public void HomeWithoutAUserGoesBackToLogin()
        {
            LogIn();
            // With UserID gone, the Home row must send the member back to login and clear the
            // token.
            Preferences.Remove("UserID");
            Do("menu", "pick ListViewMenu 1");
            Assert.IsType<LoginPage>(Page);
            Assert.Equal("", Preferences.Get("TokenID", ""));
        }

        [Fact]
        public void AMenuRowForAnUnknownScreenShowsTheAlert()
        {
            // Added before LogIn so the menu loaded for GOLD includes it as row 6.
            Store.CardMenu.Add(new Models.MenuItemsList { MenuName = "Old Screen", MenuType = "SCR", MenuValue = "NoSuchPage" });
            LogIn();
            Do("tap GOLD", "pick ListViewMenu 6");
            Assert.IsType<CardDashbordPage>(Page);
            Assert.Equal("Selected Screen Not Openning", Alert);
        }

        [Fact]
        public void ACardWithNoBannersStillShowsItsDashboard()
        {
            // Nulled before login to check that the dashboard copes with a card that has no banner
            // list.
            Store.Cards.Single(c => c.UserCardID == "5001").TopBanners = null;
            LogIn();
            Do("tap GOLD");
            Assert.Null(Alert);
            Assert.Equal("400020003001", Get<Label>("LblCardNo").Text);
            Assert.Equal(Store.CardMenu.Count, Get<IItemsHost>("ListViewMenu").SourceItems.Cast<Models.MenuItemsList>().Count());
        }
    }
}
