/*
 * Walks the GOLD card's (5001) reservation flow: choosing an option, filling the booking form and
 * reading the request history, each checked against the seeded store. OpenBooking picks an options
 * row by its 1-based position before each form test. Validation tests expect the page's own error
 * labels and the generic alert, and use Assert.Single on the store to show that nothing joined the
 * one seeded reservation. Other tests null a store field just before the page that reads it opens,
 * to check that the page still loads.
 */
using BradeRen.Models;
using BradeRen.Pages;
using Xamarin.Forms;
using Xunit;

namespace BradeRen.Tests
{
    public class ReservationTests : AppTest
    {
        // Logged in, on the GOLD card's (5001) booking form for the option in that row of the options list.
        void OpenBooking(int option)
        {
            LogIn();
            Do("tap GOLD", "tap TapBooking", "pick LvReservationsOptions " + option);
        }

        [Fact]
        public void OptionsListOpensBookingForTheOption()
        {
            LogIn();
            Do("tap GOLD", "tap TapBooking");
            Assert.IsType<ReservationOptionsPage>(Page);
            var titles = Get<IItemsHost>("LvReservationsOptions").SourceItems.Cast<ReservationOptionsList>().Select(o => o.ReservationTitle);
            Assert.Equal(Store.ReservationOptions.Select(o => o.ReservationTitle), titles);
            // Row 3 is the free-night option; the form shows its title, every seeded hotel, and
            // the card's number already filled in.
            Do("pick LvReservationsOptions 3");
            Assert.IsType<ReservationBookingPage>(Page);
            Assert.Equal("Free Night Stay", Get<Label>("LblReservationOption").Text);
            Assert.Equal(Store.ReservationProperties.Select(p => p.PropertyName), Get<Picker>("PckHotel").Items);
            Assert.Equal("400020003001", Get<Entry>("EntCardNo").Text);
        }

        [Fact]
        public void BookingWithItsRequiredFieldsIsStoredAndShowsInTheHistory()
        {
            OpenBooking(1);
            // No date is entered, so the stored check-in of tomorrow checked below comes from a
            // default.
            Do("pick PckHotel 2", "pick PckReservationFor 2", "type EntNoOfDays 1", "type EntPeople 3", "type EntGuestMessage Corner table", "tap BtnProcess");
            // Only the new request has status Requested, so Single finds it apart from the seeded
            // RS5001.
            var r = Store.Reservations.Single(x => x.Status == "Requested");
            // The picks are stored as codes: option row 1 becomes type T, hotel row 2 becomes
            // SEAMUM and meal row 2 becomes D, which the history shows as the names checked
            // further down.
            Assert.Equal(("5001", "T", "SEAMUM", "D", DateTime.Today.AddDays(1), 1, 3, "Corner table"),
                (r.UserCardID, r.ReservationType, r.PropertyCode, r.ReservationFor, r.CheckInDate, r.NoOfDays, r.NoOfPeople, r.GuestMessage));
            Assert.Equal("Your Request No. is " + r.ReservationID, Alert);
            Do("answer OK");
            Assert.IsType<ReservationOptionsPage>(Page);
            Do("tap TapReservationStatus");
            Assert.IsType<ReservationsHistoryPage>(Page);
            var history = Get<IItemsHost>("LvReservationsList").SourceItems.Cast<MemberReservationsHistoryList>().ToList();
            // The history lists the new request ahead of the seeded RS5001.
            Assert.Equal(new[] { r.ReservationID, "RS5001" }, history.Select(h => h.ReservationID));
            Assert.Equal(("Sea View, Mumbai", "Dinner", "Requested"), (history[0].PropertyName, history[0].ReservationFor, history[0].ReservationStatus));
        }

        [Fact]
        public void EmptyPickerShowsThePagesErrorAndSendsNothing()
        {
            OpenBooking(1);
            Do("pick PckReservationFor 1", "type EntNoOfDays 1", "type EntPeople 2", "tap BtnProcess");
            Assert.Equal("Enter Correct Data", Alert);
            Assert.True(Get<Label>("LblPckHotelError").IsVisible);
            Assert.Equal("Select Hotel", Get<Label>("LblPckHotelError").Text);
            Assert.False(Get<Label>("LblPckReservationForError").IsVisible);
            // The seed holds one reservation, so Single shows that the refused form added none.
            Assert.Single(Store.Reservations);
        }

        [Fact]
        public void FreeNightWithoutAVoucherShowsThePagesErrorAndSendsNothing()
        {
            OpenBooking(3);
            Do("pick PckHotel 1", "pick PckReservationFor 3", "type EntNoOfDays 2", "type EntPeople 2", "tap BtnProcess");
            Assert.Equal("Enter Correct Data", Alert);
            Assert.True(Get<Label>("LblPckVoucherError").IsVisible);
            Assert.Equal("Select Voucher You Want To Use", Get<Label>("LblPckVoucherError").Text);
            // Only the missing voucher is flagged; a hotel was picked, so the hotel label stays
            // hidden.
            Assert.False(Get<Label>("LblPckHotelError").IsVisible);
            Assert.Single(Store.Reservations);
        }

        [Fact]
        public void OptionsOfACardWithNoBannersStillShow()
        {
            LogIn();
            Do("tap GOLD");
            // The banners are nulled after the dashboard opens and before the options page reads
            // them.
            Store.Cards.Single(c => c.UserCardID == "5001").TopBanners = null;
            Do("tap TapBooking");
            Assert.Null(Alert);
            Assert.Equal("400020003001", Get<Label>("LblCardNo").Text);
            Assert.Equal(Store.ReservationOptions.Count, Get<IItemsHost>("LvReservationsOptions").SourceItems.Cast<ReservationOptionsList>().Count());
        }

        [Fact]
        public void BookingWithNoReservationForListStillShowsTheHotels()
        {
            // Nulled before login so the booking form loads without a ReservationFor list; the
            // hotel picker must still fill.
            Store.ReservationFor = null;
            OpenBooking(1);
            Assert.Null(Alert);
            Assert.Equal(Store.ReservationProperties.Select(p => p.PropertyName), Get<Picker>("PckHotel").Items);
        }

        [Fact]
        public void HistoryOfACardWithNoBannersStillShows()
        {
            LogIn();
            Do("tap GOLD", "tap TapBooking");
            // Set after the options page is shown, so only the history page meets the null
            // banners.
            Store.Cards.Single(c => c.UserCardID == "5001").TopBanners = null;
            Do("tap TapReservationStatus");
            Assert.Null(Alert);
            var history = Get<IItemsHost>("LvReservationsList").SourceItems.Cast<MemberReservationsHistoryList>();
            Assert.Equal("RS5001", Assert.Single(history).ReservationID);
        }
    }
}
