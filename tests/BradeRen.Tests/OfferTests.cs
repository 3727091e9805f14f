/*
 * Covers offers reached from a card's dashboard and from the home page, and an offer removed on
 * the server. Html reads a web view's HTML source and gives null when none has been set, which the
 * last test relies on.
 */
using BradeRen.Models;
using BradeRen.Pages;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace BradeRen.Tests
{
    public class OfferTests : AppTest
    {
        // Seed: OF1 is for every card, OF2 only for GOLD (5001), OF3 only for DINE (5002).
        string Html(string webView) => (Get<WebView>(webView).Source as HtmlWebViewSource)?.Html;

        [Fact]
        public void DashboardOffersShowTheCardsOwnOffersAndARowOpensItsDetails()
        {
            LogIn();
            Do("tap GOLD", "tap Offers");
            Assert.IsType<OffersListPage>(Page);
            var listed = Get<IItemsHost>("LvOffersList").SourceItems.Cast<MemberOffersListData>().Select(o => o.PromotionID);
            // GOLD sees the offer for every card and its own, but not DINE's.
            Assert.Equal(new[] { "OF1", "OF2" }, listed);
            // Row 2 is OF2; BtnTnC shows the terms view and BtnCall asks the device to dial the
            // offer's number.
            Do("pick LvOffersList 2", "tap BtnTnC", "tap BtnCall");
            Assert.IsType<OffersDetailPage>(Page);
            var spa = Store.Offers.Single(o => o.PromotionID == "OF2");
            Assert.Equal(spa.PromotionHTML, Html("WebViewOfferDetails"));
            Assert.True(Get<WebView>("WebViewOfferTerms").IsVisible);
            Assert.Equal(spa.PromotionTC, Html("WebViewOfferTerms"));
            Assert.Contains("dialer: " + spa.ContactMobile, DeviceRequests.Log);
        }

        [Fact]
        public void HomePageOfferOpensTheSameDetailsPage()
        {
            LogIn();
            var offers = Get<IItemsHost>("LvOffersList").SourceItems.Cast<HomePageOffersList>().Select(o => o.PromotionID).ToList();
            // the DINE card's offer, asked for without a card
            Do("pick LvOffersList " + (offers.IndexOf("OF3") + 1));
            Assert.IsType<OffersDetailPage>(Page);
            Assert.Equal(Store.Offers.Single(o => o.PromotionID == "OF3").PromotionHTML, Html("WebViewOfferDetails"));
        }

        [Fact]
        public void AnOfferGoneFromTheServerShowsItsMessage()
        {
            LogIn();
            Do("tap GOLD", "tap Offers");
            // Removed after the list loaded, so opening row 1 asks the server for an offer it no
            // longer has.
            Store.Offers.RemoveAll(o => o.PromotionID == "OF1");
            Do("pick LvOffersList 1");
            Assert.Equal("Offer not found", Alert);
            Assert.Null(Html("WebViewOfferDetails"));
        }
    }
}
