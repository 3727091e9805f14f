/*
 * Covers a card's redemption list, the detail page with its redemption and voucher tabs,
 * cancelling an open redemption, and a used one. Listed reads the numbers from either list type,
 * so the same helper checks the redemption list and, after a cancel, the voucher list.
 */
using BradeRen.Models;
using BradeRen.Pages;
using Xamarin.Forms;
using Xunit;

namespace BradeRen.Tests
{
    public class RedemptionTests : AppTest
    {
        // Logged in, on the GOLD card's (5001) redemption list.
        void OpenRedemptions()
        {
            LogIn();
            Do("tap GOLD", "tap TapRedemptions");
        }

        List<string> Listed(string list) =>
            Get<IItemsHost>(list).SourceItems.Select(x => x is MemberRedemptionList r ? r.RedemptionNumber : ((MemberVouchersList)x).VoucherNumber).ToList();

        void OpenRedemption(string number)
        {
            OpenRedemptions();
            // IndexOf gives -1 for a missing number, which would make this pick row 0.
            Do("pick LvVouchersList " + (Listed("LvVouchersList").IndexOf(number) + 1));
            // Confirms the detail page opened on the requested redemption.
            Assert.Equal(number, Get<Label>("LblRedemptionNumber").Text);
        }

        [Fact]
        public void ListShowsTheCardsRedemptionsAndARowOpensItsDetail()
        {
            OpenRedemptions();
            Assert.IsType<RedemptionListPage>(Page);
            // Newest request first, the order the list shows.
            var expected = Store.Redemptions.Where(r => r.UserCardID == "5001").OrderByDescending(r => r.RequestDateTime).Select(r => r.RedemptionNumber);
            Assert.Equal(expected, Listed("LvVouchersList"));
            Do("pick LvVouchersList 1");
            Assert.IsType<RedemptionDetailPage>(Page);
            var r = Store.Redemptions.Single(x => x.RedemptionNumber == Get<Label>("LblRedemptionNumber").Text);
            Assert.Equal((r.VoucherNumber, r.OTP), (Get<Label>("LblVoucherNumber").Text, Get<Label>("LblRedemptionOTP").Text));
            Do("tap BtnRedemptions");
            Assert.True(Get<WebView>("WebViewRedemptionDetails").IsVisible);
            Assert.False(Get<WebView>("WebViewVoucherDetails").IsVisible);
            Assert.Contains(r.BillNumber, ((HtmlWebViewSource)Get<WebView>("WebViewRedemptionDetails").Source).Html);
            Do("tap BtnVouchers");
            Assert.True(Get<WebView>("WebViewVoucherDetails").IsVisible);
            Assert.False(Get<WebView>("WebViewRedemptionDetails").IsVisible);
        }

        [Fact]
        public void CardWithNoBannerListStillListsItsRedemptions()
        {
            LogIn();
            Do("tap GOLD");
            // Banners are removed after the dashboard loaded, so only the redemption list load
            // meets the null.
            Store.Cards.Single(c => c.UserCardID == "5001").TopBanners = null;
            Do("tap TapRedemptions");
            Assert.Null(Alert);
            Assert.Contains("RD5002", Listed("LvVouchersList"));
        }

        [Fact]
        public void CancellingAnOpenRedemptionGivesTheVoucherBack()
        {
            OpenRedemption("RD5002");
            // Cancel is available on RD5002 because it is still open.
            Do("tap BtnCancel");
            Assert.Equal("Voucher Redemption Cancelled", Alert);
            Do("answer Close");
            Assert.IsType<CardDashbordPage>(Page);
            Assert.Equal("Cancelled", Store.Redemptions.Single(r => r.RedemptionNumber == "RD5002").Status);
            Do("tap TapVouchers");
            // Cancelling hands voucher V10005 back to the card's voucher list.
            Assert.Contains("V10005", Listed("LvVouchersList"));
        }

        [Fact]
        public void UsedRedemptionShowsNoCancelAndNoOtp()
        {
            OpenRedemption("RD5001");
            Assert.False(Get<Button>("BtnCancel").IsVisible);
            // A used redemption shows an empty OTP.
            Assert.Equal("", Get<Label>("LblRedemptionOTP").Text);
        }
    }
}
