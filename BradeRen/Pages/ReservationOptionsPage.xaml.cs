/*
 * Loads and shows the reservation options for one member card, then navigates from them. The
 * constructor sets the list's cell template, centres the layout on wide tablets and starts an
 * async load without awaiting it. The load sends the device, token and user IDs stored in
 * Preferences plus the card ID to the API. It fills the title, banner carousel, card details,
 * message badge and option list from the first returned object only. Selecting an option opens a
 * booking page, and the home tap clears the global card ID and rebuilds the root page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BradeRen.Helpers;
using BradeRen.Models;
using BradeRen.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeRen.Pages {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReservationOptionsPage : ContentPage {
        readonly ApiService apiSerivce = new ApiService ();
        /// <summary>
        /// Starts as an empty card and is replaced by the first card the load returns; it stays
        /// empty when no cards come back.
        /// </summary>
        MembershipCard membershipCard = new MembershipCard ();

        public ReservationOptionsPage (string userCardID) {
            InitializeComponent ();
            // Set before any data arrives, so every option bound later is drawn by the cell
            // factory.
            LvReservationsOptions.ItemTemplate = new DataTemplate (CreateReservationOptionCell);
            SetPageUI ();
            // Not awaited, so the constructor returns before the data loads; failures are handled
            // inside the method.
            UpdateReservationsOptionsListData (userCardID);
        }

        void SetPageUI () {
            // Only tablets wider than 720 units get a fixed 720 content column between two equal
            // star columns, which centres it; other devices keep the XAML widths.
            if (Device.Idiom == TargetIdiom.Tablet && GlobalVar.GlobalDevideScreenWidth > 720) {
                StackLayoutNavigation.WidthRequest = 720;
                gridColumn0.Width = new GridLength (1, GridUnitType.Star);
                gridColumn1.Width = new GridLength (720);
                gridColumn2.Width = new GridLength (1, GridUnitType.Star);
            }
        }

        /// <summary>
        /// Being async void, nothing can catch its exceptions from outside, so every failure ends
        /// in an alert here.
        /// </summary>
        async void UpdateReservationsOptionsListData (string userCardID) {
            try {
                List<Models.ReservationOptionsList> reservationsOptionsList = new List<Models.ReservationOptionsList> ();
                List<TopBanners> topBannersList = new List<TopBanners> ();

                MemberReservationOptionsPara memberReservationOptionsPara = new MemberReservationOptionsPara ();
                memberReservationOptionsPara.VCharDeviceID = Preferences.Get ("AppUniqueID", "");
                memberReservationOptionsPara.VCharTokenID = Preferences.Get ("TokenID", "");
                memberReservationOptionsPara.VCharUserID = Preferences.Get ("UserID", "");
                memberReservationOptionsPara.VCharUserCardID = userCardID;

                MemberReservationOptions memberReservationOptions = await apiSerivce.GetReservationsOptionsList (memberReservationOptionsPara);
                // Any status other than 200 stops the load with the page left unfilled.
                if (memberReservationOptions.StatusCode != 200) {
                    await DisplayAlert ("Oops!", "Connection Failed", "Close");
                    return;
                }
                List<MemberReservationOptionsReturnObject> returnObjectList = memberReservationOptions.ReturnObject;
                if (returnObjectList == null || returnObjectList.Count == 0) {
                    await DisplayAlert ("Oops!", "Data Not Found", "Close");
                    return;
                }

                List<MembershipCard> memberCardsList;

                // The list was checked as non-empty above, so FirstOrDefault and First return the
                // same element.
                LblNavigationTitle.Text = returnObjectList.FirstOrDefault ().ScreenTitle ?? "";
                memberCardsList = returnObjectList.First ().MemberCards?.ToList ();
                topBannersList = returnObjectList.First ().TopBannersList?.ToList ();
                // When ReservationOptions is null, the empty list created earlier is kept and
                // bound instead.
                if (returnObjectList.First ().ReservationOptions != null) {
                    reservationsOptionsList = returnObjectList.First ().ReservationOptions.ToList ();
                }

                if (topBannersList != null) {
                    UpdateCarouselImages (topBannersList);
                }

                if (memberCardsList != null && memberCardsList.Count > 0) {
                    membershipCard = memberCardsList.FirstOrDefault ();
                    LblCardNo.Text = membershipCard.CardNo ?? "";
                    LblCardExpiry.Text = membershipCard.CardExpiry ?? "";
                    ImgFooterBanner.Source = (membershipCard.PrgRunByImgURL ?? "");

                    // The badge is hidden for "0" or an empty string; any other value is shown as
                    // the badge text.
                    if (membershipCard.NewMessages == "0" || membershipCard.NewMessages == "") {
                        FrmMenuNotification.IsVisible = false;
                    } else {
                        FrmMenuNotification.IsVisible = true;
                        LblMenuNotifications.Text = membershipCard.NewMessages;
                    }
                }

                if (reservationsOptionsList != null) {
                    LvReservationsOptions.ItemsSource = reservationsOptionsList;
                }

            } catch (ArgumentNullException) {
                ValidationHelper.ShowErrorMsg ("Connection Failed");
            } catch (Exception) {
                ValidationHelper.ShowErrorMsg ("Connection Failed");
            }
        }

        void UpdateCarouselImages (List<TopBanners> topBannersList) {
            TheCarousel.ItemsSource = topBannersList;
            // Every five seconds the position wraps round the banners, so with 3 banners it goes
            // 0, 1, 2, 0. Returning false once Parent is null stops the timer after the page
            // leaves the navigation stack.
            Device.StartTimer (TimeSpan.FromSeconds (5), () => {
                TheCarousel.Position = topBannersList.Count > 0 ? (TheCarousel.Position + 1) % topBannersList.Count : 0;
                return Parent != null;
            });
        }

        void LvReservationsOptions_ItemSelected (System.Object sender, Xamarin.Forms.SelectedItemChangedEventArgs e) {
            if (e == null || e.SelectedItem == null) {
                return;
            }
            Models.ReservationOptionsList reservationOptionsList = e.SelectedItem as Models.ReservationOptionsList;

            // Clearing the selection lets the same row be tapped again; it raises this handler
            // once more with a null item, which returns early.
            LvReservationsOptions.SelectedItem = null;
            Navigation.PushAsync (new ReservationBookingPage (reservationOptionsList));
        }

        void TapMenuNotifications_Tapped (System.Object sender, System.EventArgs e) {
            // Uses the global card ID, not the one passed to this page's constructor.
            Navigation.PushAsync (new NotificationsListPage (GlobalVar.GlobalUserCardID));
        }

        void TapMenuHome_Tapped (System.Object sender, System.EventArgs e) {
            // The card ID is cleared and a new MasterPage replaces the main page, dropping the
            // current navigation stack; its detail starts at HomePage.
            GlobalVar.GlobalUserCardID = null;
            MasterPage nextPage = new MasterPage ();
            Application.Current.MainPage = nextPage;
            nextPage.Detail = new NavigationPage (new HomePage ());
        }

        void TapReservationStatus_Tapped (System.Object sender, System.EventArgs e) {
            Navigation.PushAsync (new ReservationsHistoryPage ());
        }
    }
}
