/*
 * Checks that the DINE card's (5002) transaction page shows only that card's bills, newest first,
 * with their outlet name on screen.
 */
using BradeRen.Models;
using BradeRen.Pages;
using Xamarin.Forms;
using Xunit;

namespace BradeRen.Tests
{
    public class TransactionTests : AppTest
    {
        [Fact]
        public void TransactionsPageShowsTheCardsOwnTransactionsNewestFirst()
        {
            LogIn();
            Do("tap DINE");
            var menu = Get<IItemsHost>("ListViewMenu").SourceItems.Cast<MenuItemsList>().Select(m => m.MenuValue).ToList();
            // The menu row is found by its page value and turned into a 1-based pick, so
            // reordering the menu does not break the test.
            Do("pick ListViewMenu " + (menu.IndexOf("TransactionsPage") + 1));
            Assert.IsType<TransactionsPage>(Page);
            Assert.Equal("400020003002", Get<Label>("LblCardNo").Text);
            // seed: DINE (5002) has two bills; GOLD's three must not show
            var rows = Get<IItemsHost>("LvTransactionsList").SourceItems.Cast<MemberTransactionsList>()
                .Select(t => (t.POSCode, t.TransactionDate, t.OutletBillAmount)).ToList();
            // 24-Dec precedes 11-Oct here, which fixes the newest-first order.
            Assert.Equal(new[] { ("DEL03", "24-Dec-2024", "3200.00"), ("BLR01", "11-Oct-2024", "1900.00") }, rows);
            Assert.Contains("Spice Court", Screen.Render());
        }
    }
}
