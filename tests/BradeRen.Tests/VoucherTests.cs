/*
 * Tests the GOLD card's (5001) voucher list, voucher details, transfer to a guest and redemption
 * at an outlet, checking pages, alerts and the seeded store. OpenVoucher finds a voucher's row by
 * number and picks it by 1-based position. It then confirms the details page shows that number
 * before any test acts on it. Redemption runs in two steps: the outlet code is checked first, and
 * only a known outlet reveals the bill details and the redeem button.
 */
using BradeRen.Models;
using BradeRen.Pages;
using Xamarin.Forms;
using Xunit;

namespace BradeRen.Tests
{
    public class VoucherTests : AppTest
    {
        // Logged in, on the GOLD card's (5001) voucher list.
        void OpenVouchers()
        {
            LogIn();
            Do("tap GOLD", "tap TapVouchers");
        }

        List<string> ListedVouchers() =>
            Get<IItemsHost>("LvVouchersList").SourceItems.Cast<MemberVouchersList>().Select(v => v.VoucherNumber).ToList();

        void OpenVoucher(string number)
        {
            OpenVouchers();
            Do("pick LvVouchersList " + (ListedVouchers().IndexOf(number) + 1));
            Assert.Equal(number, Get<Label>("LblVoucherNumber").Text);
        }

        [Fact]
        public void ListShowsTheCardsVouchersAndARowOpensItsDetails()
        {
            OpenVouchers();
            Assert.IsType<VouchersListPage>(Page);
            // Only Active and Expired vouchers are expected; both sides are sorted, so display
            // order is not checked.
            var expected = Store.Vouchers.Where(v => v.UserCardID == "5001" && (v.Status == "Active" || v.Status == "Expired")).Select(v => v.VoucherNumber);
            Assert.Equal(expected.OrderBy(n => n), ListedVouchers().OrderBy(n => n));
            var first = ListedVouchers()[0];
            Do("pick LvVouchersList 1");
            Assert.IsType<VouchersDetailsPage>(Page);
            Assert.Equal(first, Get<Label>("LblVoucherNumber").Text);
            Assert.Equal(Store.Vouchers.Single(v => v.VoucherNumber == first).Status, Get<Label>("LblVoucherStatus").Text);
        }

        [Fact]
        public void CardWithNoBannerListStillListsItsVouchers()
        {
            LogIn();
            Do("tap GOLD");
            // Nulled after the dashboard opens, so only the voucher list meets the missing
            // banners.
            Store.Cards.Single(c => c.UserCardID == "5001").TopBanners = null;
            Do("tap TapVouchers");
            Assert.Null(Alert);
            Assert.Contains("V10001", ListedVouchers());
        }

        [Fact]
        public void TransferMovesTheVoucherToTheGuest()
        {
            OpenVoucher("V10001");
            // BtnTransfer is tapped twice: first to open the transfer fields, then to submit them.
            Do("tap BtnTransfer", "type EntGuestName Ravi Kumar", "type EntGuestMobile 9000011111", "tap BtnTransfer");
            Assert.Equal("Voucher Transferred Successfully ", Alert);
            Do("answer Close");
            Assert.IsType<CardDashbordPage>(Page);
            var v = Store.Vouchers.Single(x => x.VoucherNumber == "V10001");
            Assert.Equal(("Transferred", "Ravi Kumar", "9000011111"), (v.Status, v.GuestName, v.GuestMobile));
            Do("tap TapVouchers");
            // A Transferred voucher no longer appears in the card's list.
            Assert.DoesNotContain("V10001", ListedVouchers());
        }

        [Fact]
        public void GuestMobileThatFailsValidationShowsTheErrorLabel()
        {
            OpenVoucher("V10001");
            Do("tap BtnTransfer", "type EntGuestName Ravi Kumar", "type EntGuestMobile 12345", "tap BtnTransfer");
            Assert.True(Get<Label>("LblEntGuestMobileError").IsVisible);
            Assert.Equal("Enter Correct Data", Alert);
            // The unchanged card ID shows that the refused transfer left the voucher with the
            // card.
            Assert.Equal("5001", Store.Vouchers.Single(x => x.VoucherNumber == "V10001").UserCardID);
        }

        [Fact]
        public void TransferIsHiddenForAVoucherThatIsNotTransferable()
        {
            OpenVoucher("V10002");
            // V10002 is not transferable, so only Redeem is offered.
            Assert.False(Get<Button>("BtnTransfer").IsVisible);
            Assert.True(Get<Button>("BtnRedeem").IsVisible);
        }

        [Fact]
        public void RedeemAtAKnownOutletCreatesARedemption()
        {
            OpenVoucher("V10003");
            // The first BtnRedeem tap opens the outlet step; the same button submits the bill
            // later.
            Do("tap BtnRedeem", "type EntOutletCode BLR01", "tap BtnOutletSubmit");
            Assert.Equal("The Grand Kitchen", Get<Label>("LblOutletName").Text);
            Do("type EntBillNumber GK1001", "type EntBillAmount 2500", "type EntPax 2", "tap BtnRedeem");
            var r = Store.Redemptions.Single(x => x.VoucherNumber == "V10003");
            Assert.Equal(("5001", "BLR01", "GK1001", 2), (r.UserCardID, r.OutletCode, r.BillNumber, r.Pax));
            // The alert must carry the redemption number that the store recorded.
            Assert.Contains(r.RedemptionNumber, Alert);
            Do("answer Close");
            Assert.IsType<CardDashbordPage>(Page);
            Do("tap TapRedemptions");
            // The redemptions page binds its rows to a list also named LvVouchersList, holding
            // redemption items.
            var listed = Get<IItemsHost>("LvVouchersList").SourceItems.Cast<MemberRedemptionList>();
            Assert.Contains(listed, x => x.RedemptionNumber == r.RedemptionNumber && x.VoucherNumber == "V10003");
        }

        [Fact]
        public void UnknownOutletCodeShowsTheServersMessage()
        {
            OpenVoucher("V10003");
            Do("tap BtnRedeem", "type EntOutletCode XYZ99", "tap BtnOutletSubmit");
            Assert.Equal("Invalid outlet code", Alert);
            Assert.False(Get<StackLayout>("StackBillDetails").IsVisible);
            Assert.False(Get<Button>("BtnRedeem").IsVisible);
        }
    }
}
