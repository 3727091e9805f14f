/*
 * Drives the GOLD card's (5001) referral screens through the harness's scripted steps and checks
 * the page shown, the alert text and the rows in the seeded store. Each test logs in and opens the
 * card's referral list. It then either reads the bound list or submits the add form. A refusal is
 * proven by an unchanged store count and by the page staying put.
 */
using BradeRen.Models;
using BradeRen.Pages;
using Xamarin.Forms;
using Xunit;

namespace BradeRen.Tests
{
    public class ReferralTests : AppTest
    {
        // Logged in, on the GOLD card's (5001) referral list.
        void OpenReferrals()
        {
            LogIn();
            Do("tap GOLD", "tap TapReferrals");
            Assert.IsType<ReferralsListPage>(Page);
        }

        /// <summary>
        /// Reads the mobiles from the list's bound items in their shown order, which the ordering
        /// assertions rely on.
        /// </summary>
        List<string> ListedMobiles() =>
            Get<IItemsHost>("LvReferralsList").SourceItems.Cast<MemberAllReferralsList>().Select(r => r.GuestMobile).ToList();

        void Refer(string name, string mobile)
        {
            OpenReferrals();
            // BtnAddReferral is tapped twice: once on the list to open the add form, then again on
            // that form to submit the typed guest.
            Do("tap BtnAddReferral", "type EntGuestName " + name, "type EntGuestMobile " + mobile, "tap BtnAddReferral");
        }

        [Fact]
        public void ListShowsTheCardsReferralsAndTheirStatus()
        {
            OpenReferrals();
            // The expected rows are the card's own referrals sorted newest date first, so both the
            // card filter and the sort order are checked.
            var expected = Store.Referrals.Where(r => r.UserCardID == "5001").OrderByDescending(r => r.Date).ToList();
            Assert.Equal(expected.Select(r => r.GuestMobile), ListedMobiles());
            var rows = Get<IItemsHost>("LvReferralsList").SourceItems.Cast<MemberAllReferralsList>();
            Assert.Equal(expected.Select(r => (r.ReferralNo, r.GuestName, r.Status)), rows.Select(r => (r.ReferralNo, r.GuestName, r.ReferralStatus)));
        }

        [Fact]
        public void LeavingTheListStopsItsBannerCarousel()
        {
            OpenReferrals();
            var carousel = Get<CarouselView>("TheCarousel");
            Do("back");
            for (int tick = 0; tick < 2; tick++)
            {
                // Each wait of just over five seconds, followed by draining the UI queue, gives a
                // carousel timer one chance to fire; a timer still running at the second tick
                // would move Position again.
                Thread.Sleep(5200);
                UiThread.PumpUntilIdle(TimeSpan.FromSeconds(5));
            }
            Assert.Equal(1, carousel.Position); // the first tick finds the page gone and ends the timer
        }

        [Fact]
        public void AddingAReferralStoresItAndShowsTheDashboard()
        {
            Refer("Ravi Kumar", "9000000077");
            // Assert.Equal compares the alert exactly, trailing space included.
            Assert.Equal("Referral Added Successfully ", Alert);
            Do("answer Close");
            Assert.IsType<CardDashbordPage>(Page);
            var r = Store.Referrals.Single(x => x.GuestMobile == "9000000077");
            Assert.Equal(("5001", "Ravi Kumar", "Pending"), (r.UserCardID, r.GuestName, r.Status));
            Do("tap TapReferrals");
            // The new referral must head the reopened list, matching the newest-first order.
            Assert.Equal("9000000077", ListedMobiles()[0]);
        }

        [Fact]
        public void AMobileAlreadyReferredShowsTheServersMessage()
        {
            var before = Store.Referrals.Count;
            Refer("Ravi Kumar", "9000000002");
            Assert.Equal("This mobile number has already been referred", Alert);
            Assert.IsType<ReferralsAddPage>(Page);
            Assert.Equal(before, Store.Referrals.Count);
        }

        [Fact]
        public void EmptyNameShowsTheErrorLabelAndSendsNothing()
        {
            var before = Store.Referrals.Count;
            Refer("", "9000000077");
            Assert.True(Get<Label>("LblEntGuestNameError").IsVisible);
            Assert.False(Get<Label>("LblEntGuestMobileError").IsVisible);
            Assert.Equal("Enter Correct Data", Alert);
            Assert.Equal(before, Store.Referrals.Count);
        }
    }
}
