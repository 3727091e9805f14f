/*
 * Covers a card's message list, the detail page's next, previous and delete steps, and messages
 * that arrive by push or at start. OpenNotifications logs in and opens the chosen card's list.
 * Rows and Title read back what the app shows, and StoredTitle reads the server's Store for
 * comparison. Several tests remove data from Store between steps to see how the app shows the
 * server's refusal.
 */
using BradeRen.Models;
using BradeRen.Pages;
using Xamarin.Forms;
using Xunit;

namespace BradeRen.Tests
{
    public class NotificationTests : AppTest
    {
        // Logged in, on a card's notification list (GOLD: 5001, DINE: 5002).
        void OpenNotifications(string card = "GOLD")
        {
            LogIn();
            Do("tap " + card, "tap TapNotifications");
            Assert.IsType<NotificationsListPage>(Page);
        }

        /// <summary>
        /// Rows in the order the list shows them, so an index here is the 1-based pick position
        /// minus one.
        /// </summary>
        List<MemberNotificationsList> Rows() =>
            Get<IItemsHost>("LvNotificationsList").SourceItems.Cast<MemberNotificationsList>().ToList();

        string Title => Get<Label>("LblMessageTitle").Text;

        string StoredTitle(string messageId) => Store.Notifications.Single(n => n.MessageID == messageId).Title;

        [Fact]
        public void ListShowsTheCardsMessagesNewestFirstWithNewOnesInBold()
        {
            OpenNotifications();
            var expected = Store.Notifications.Where(n => n.UserCardID == "5001").OrderByDescending(n => n.Date).ToList();
            Assert.Equal(expected.Select(n => n.MessageID), Rows().Select(r => r.MessageID));
            // The casts follow the item template: each cell's Frame holds a Grid whose first child
            // is the title label, so a template change breaks this line.
            var titles = Get<IItemsHost>("LvNotificationsList").ItemElements
                .Select(cell => (Label)((Grid)((Frame)((ViewCell)cell).View).Content).Children[0]).ToList();
            Assert.Equal(expected.Select(n => n.Title), titles.Select(l => l.Text));
            // Unread messages are bold and read ones plain.
            Assert.Equal(expected.Select(n => n.IsRead ? FontAttributes.None : FontAttributes.Bold), titles.Select(l => l.FontAttributes));
        }

        [Fact]
        public void OpeningAMessageMarksItReadAndTheDashboardCountDrops()
        {
            OpenNotifications();
            var before = Store.NewMessages(Store.Cards.Single(c => c.UserCardID == "5001"));
            // IsMessageRead is a string, compared as "False".
            var unread = Rows().First(r => r.IsMessageRead == "False");
            // Turns the 0-based list index into the 1-based pick position.
            Do("pick LvNotificationsList " + (Rows().IndexOf(unread) + 1));
            Assert.IsType<NotificationsDetailPage>(Page);
            Assert.Equal(unread.MessageTitle, Title);
            Assert.True(Store.Notifications.Single(n => n.MessageID == unread.MessageID).IsRead);
            Do("tap TapMenuHome", "tap GOLD");
            // Going home and back into GOLD makes the dashboard reload its count from the server.
            Assert.Equal((before - 1).ToString(), Get<Label>("LblNotificationsCount").Text);
        }

        [Fact]
        public void NextAndPreviousStepBetweenMessages()
        {
            OpenNotifications();
            var ids = Rows().Select(r => r.MessageID).ToList();
            Do("pick LvNotificationsList 1");
            // On the first message there is no previous one.
            Assert.False(Get<Label>("LblPreviousMsg").IsVisible);
            // Two Next taps from row 1 land on row 3, which is ids[2].
            Do("tap TapNext", "tap TapNext");
            Assert.Equal(StoredTitle(ids[2]), Title);
            Do("tap TapPrevious");
            Assert.Equal(StoredTitle(ids[1]), Title);
            Assert.True(Get<Label>("LblPreviousMsg").IsVisible && Get<Label>("LblNextMsg").IsVisible);
        }

        [Fact]
        public void DeleteRemovesTheMessageAndShowsTheNextOne()
        {
            OpenNotifications();
            var ids = Rows().Select(r => r.MessageID).ToList();
            // Deleting row 2 (ids[1]) should show the message after it, ids[2].
            Do("pick LvNotificationsList 2", "tap TapDelete");
            Assert.DoesNotContain(Store.Notifications, n => n.MessageID == ids[1]);
            Assert.Equal(StoredTitle(ids[2]), Title);
        }

        [Fact]
        public void DeletingTheLastMessageGoesBackToTheList()
        {
            OpenNotifications("DINE");
            // Two deletes leave DINE with no messages, after which the app must fall back to the
            // list page.
            Do("pick LvNotificationsList 1", "tap TapDelete", "tap TapDelete");
            Assert.IsType<NotificationsListPage>(Page);
            Assert.DoesNotContain(Store.Notifications, n => n.UserCardID == "5002");
        }

        [Fact]
        public void DeletingAMessageGoneFromTheServerShowsTheServersMessage()
        {
            OpenNotifications();
            var shown = Rows()[0].MessageID;
            Do("pick LvNotificationsList 1");
            // Removed on the server after the page opened, so the delete asks for a message that
            // no longer exists.
            Store.Notifications.RemoveAll(n => n.MessageID == shown);
            Do("tap TapDelete");
            Assert.Equal("Message not found", Alert);
            Assert.IsType<NotificationsDetailPage>(Page);
        }

        [Fact]
        public void PushOpensThePushedMessageOnItsCard()
        {
            LogIn();
            // push takes card id, message id, then text; message 9102 is on DINE while the app
            // sits on Home.
            Do("push 5002 9102 Double points");
            Assert.IsType<NotificationsDetailPage>(Page);
            Assert.Equal(StoredTitle("9102"), Title);
            Assert.Equal(Store.Cards.Single(c => c.UserCardID == "5002").CardNo, Get<Label>("LblCardNo").Text);
            Assert.True(Store.Notifications.Single(n => n.MessageID == "9102").IsRead);
        }

        [Fact]
        public void StartFromAPushMessageOpensThatMessage()
        {
            LogIn();
            Screen.Start("5001", "9003");
            Assert.IsType<NotificationsDetailPage>(Page);
            Assert.Equal(StoredTitle("9003"), Title);
            Assert.True(Store.Notifications.Single(n => n.MessageID == "9003").IsRead);
        }

        [Fact]
        public void PushWithoutAMessageOpensTheHomePage()
        {
            LogIn();
            // The double space leaves the message id empty, so the push carries only text.
            Do("tap GOLD", "push 5001  Hello");
            Assert.IsType<HomePage>(Page);
        }

        [Fact]
        public void PushWithoutASessionLeavesTheLoginPage()
        {
            StartInstalled();
            // With no login, the push must neither open the message nor mark it read.
            Do("push 5001 9003 Weekend brunch");
            Assert.IsType<LoginPage>(Page);
            Assert.False(Store.Notifications.Single(n => n.MessageID == "9003").IsRead);
        }

        [Fact]
        public void PushOfAnUnknownMessageShowsTheServersMessage()
        {
            LogIn();
            Do("push 5001 9999 Gone");
            Assert.IsType<NotificationsDetailPage>(Page);
            Assert.Equal("Message not found", Alert);
        }
    }
}
