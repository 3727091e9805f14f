/*
 * Builds and shows a list of the user's reservations, and routes a tapped row to a detail page.
 * Each time the page appears it checks for internet access, the owner flag and a stored token,
 * then rebuilds the list from Global.ResvData; a tap on the status button refreshes that same
 * global from TrinityAPIService first. Both paths turn each record into a ReservationInformation
 * row, with airport-type records getting blank room and rate fields and airport ETA/ETD labels.
 * The rows are bound to LvReservationsOptions and saved in
 * LocalSettingsService.ReservationsSelected. State is shared through the static Global members and
 * LocalSettingsService, so other pages see whatever this page last wrote.
 */
using BradeRen.Helpers;
using BradeRen.Models.DeviceToken;
using BradeRen.Models.Options;
using BradeRen.Models.ProfileInformation;
using BradeRen.Models.ReservationOptions;
using BradeRen.Models.Trinity;
using BradeRen.Services;
using BradeRen.Services.Connectivity;
using BradeRen.Services.Navigation;
using BradeRen.Services.Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeRen.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReservationOptionsPage : ContentPage
    {
        #region Global Variables

        //Services
        ILocalSettingsService LocalSettingsService { get; set; }
        //Triniy API
        public TrinityAPIService AndroidService = new TrinityAPIService();
        public INavigationService NavigationService { get; set; }
        #endregion
        public ReservationOptionsPage()
        {
            InitializeComponent();
            // Resolved once here; every handler below reads and writes through it, so the service
            // must be registered with DependencyService before the page is built.
            LocalSettingsService = DependencyService.Get<ILocalSettingsService>();
            
        }

        /// <summary>
        /// Runs on every appearance, so the list is rebuilt each time the page is shown. The checks
        /// run in order (network, owner, token), and each early return leaves the list view as it
        /// was.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            #region Connectivity Check
            // Only full Internet access passes; any other NetworkAccess value shows the alert and
            // stops.
            if (Xamarin.Essentials.Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.Internet)
            {
                await this.DisplayAlert(string.Empty, AppResources.InternetConnection, AppResources.OK);
                return;
            }
            #endregion
            // Owners get an alert and no reservation data is loaded for them.
            if (Global.IsOwner == true)
            {
                await DisplayAlert("", "This feature is currently not available to the shareholders", "OK");
                return;
            }
            #region CheckAndNavigate
            // A null token counts as not logged in, and LoginPage is pushed onto the application's
            // main navigation stack.
            if (LocalSettingsService.TokenData != null)
            {
                await LoadData();
            }
            else
            {
                await Application.Current.MainPage.Navigation.PushAsync(new LoginPage());
            }
            #endregion
        }

        /// <summary>
        /// Calls Global.FetchReservationStatusesSimo and then maps Global.ResvData into rows. If
        /// IsStimulatingCriticalError is true or ResvData is null, an empty list is bound, which
        /// clears the view and the saved selection list.
        /// </summary>
        public async Task LoadData()
        {
            List<ReservationInformation> list = new List<ReservationInformation>();

            Global.FetchReservationStatusesSimo();
            if (Global.IsStimulatingCriticalError == false && Global.ResvData != null)
            {
                foreach (var resv in Global.ResvData)
                {
                    // 10 marks an airport record: only an AirportSpecificationType of exactly "A"
                    // gives 10. Null, empty or any other value gives 0, and so does "a", because
                    // the comparison is case-sensitive.
                    int airportType = string.IsNullOrEmpty(resv.AirportSpecificationType) == false ? resv.AirportSpecificationType == "A" ? 10 : 0 : 0;

                    // RowNo comes from IndexOf, which returns the first equal element, so equal
                    // records share a row number. Longitude and ArrivalDate carry labelled arrival
                    // and departure text. For example, a non-airport record with ETA "10:00" gets
                    // Longitude "ARRIVAL : 10:00" and Duration "QUERY", while an airport record
                    // gets an empty Duration and a space-padded Login.
                    list.Add(new ReservationInformation
                    {
                        RowNo = Global.ResvData.IndexOf(resv),
                        ConfirmNo = resv.ResConfirmationNo,
                        Title = "",
                        Name = "",
                        Purpose = "",
                        Code = "",
                        Description = "",
                        Processed = "",
                        CardNo = "",
                        Login = airportType == 10 ? "                                            " : "",
                        Duration = airportType == 10 ? "" : "QUERY",
                        Longitude = airportType == 10 ? string.Concat("RESERVATION ARRIVAL : ", resv.ResvAirportEta) : string.Concat("ARRIVAL : ", resv.ETA),

                        Property = resv.FacilityCode,
                        Persons = resv.Persons,

                        Nights = resv.NumberOfNights,
                        Rooms = resv.Rooms,

                        RoomType = airportType == 10 ? "" : string.Concat(resv.FacilityDescription, " - ", resv.RoomType),
                        RateType = airportType == 10 ? "" : resv.RateType,

                        ArrivalDate = airportType == 10 ? string.Concat("DEPARTURE : ", resv.ResvAirportEtd) : string.Concat("DEPARTURE : ", resv.ETD),
                        DepartureDate = airportType == 10 ? "" : "",

                        DaysOfStay = resv.NumberOfNights + " Night(s)",
                    });
                }
            }
            // Saved even when empty, so an earlier list is always replaced.
            LocalSettingsService.ReservationsSelected = list;
            LvReservationsOptions.ItemsSource = list;
        }
        /// <summary>
        /// Returning true consumes the hardware back button, so it never leaves this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        #region Slide Menu Buttons

        /// <summary>
        /// Counts the rows currently bound. If ItemsSource is null or not a List of
        /// ReservationInformation, the count is 0 and the badge is left unchanged; it is only ever
        /// shown here, never hidden.
        /// </summary>
        void TapMenuNotifications_Tapped(object sender, EventArgs e)
        {
                #region Get Notifications Count
                int reservationCount = (LvReservationsOptions.ItemsSource as List<ReservationInformation>)?.Count ?? 0;

                if (reservationCount > 0)
                {
                    FrmMenuNotification.IsVisible = true;
                    LblMenuNotifications.Text = reservationCount.ToString();
                }


                #endregion
        }

        #endregion
        void StkReservations_Tapped(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Needs a stored user name and password. It builds a header from the selected membership,
        /// or from Global defaults when none is selected, gets a verification string, and requests
        /// the status. On a "Success" message it replaces Global.ResvData and rebinds the list;
        /// other messages are matched by substring.
        /// </summary>
        async void TapReservationStatus_Tapped(object sender, EventArgs e)
        {
            List<ReservationInformation> list = new List<ReservationInformation>();
            if (!string.IsNullOrEmpty(LocalSettingsService.UserName) && !string.IsNullOrEmpty(LocalSettingsService.Password))
            {
                try
                {
                    string selected_MemberShip_No = LocalSettingsService.MembershipInfoSelected == null ? Global.DefaultMembershipNo : LocalSettingsService.MembershipInfoSelected.MemberShipNo;
                    string selected_MobileNo = LocalSettingsService.MembershipInfoSelected == null ? Global.DefaultMobileNo : LocalSettingsService.MembershipInfoSelected.ContactNumber;
                    // Both strings are kept in the app-wide Application.Current.Properties under
                    // these keys and read back with string casts in the call below.
                    Application.Current.Properties["Soap_Header_StatusReservationOptions"] = AndroidService.Soap_Header_Status(selected_MemberShip_No, selected_MobileNo);
                    Application.Current.Properties["VQR_ResvStatus"] = AndroidService.UPL_Credential_Verification();
                    var status = await AndroidService.GetStatusFunction(Global.DefaultBearerTokenFunc, (string)Application.Current.Properties["VQR_ResvStatus"], (string)Application.Current.Properties["Soap_Header_StatusReservationOptions"]);
                    // This match is case-sensitive, unlike the lowercased matches in the else
                    // branch.
                    if (status.Message.Contains("Success"))
                    {
                        if (status != null)
                        {
                            // Global.ResvData is the same data LoadData maps when the page next
                            // appears.
                            Global.ResvData = status.Data;
                        }

                        if (Global.ResvData != null)
                        {
                            foreach (var resv in Global.ResvData)
                            {
                                // Same airport test as in LoadData: only the exact value "A" gives
                                // 10.
                                int airportType = string.IsNullOrEmpty(resv.AirportSpecificationType) == false ? resv.AirportSpecificationType == "A" ? 10 : 0 : 0;

                                // Differs from the LoadData mapping. It uses the shorter "ARR : "
                                // and "DEP : " labels for airport records, sets Latitude, sets
                                // DepartureDate to "QUERY" for non-airport records, and leaves
                                // DaysOfStay unset.
                                list.Add(new ReservationInformation
                                {
                                    RowNo = Global.ResvData.IndexOf(resv),
                                    ConfirmNo = resv.ResConfirmationNo,
                                    Title = "",
                                    Name = "",
                                    Purpose = "",
                                    Code = "",
                                    Description = "",
                                    Processed = "",
                                    CardNo = "",
                                    Login =  airportType == 10 ? "                                      " : "",
                                    Latitude = "",
                                    Duration = airportType == 10 ? "" : "QUERY",
                                    Longitude = airportType == 10 ? string.Concat("ARR : ", resv.ResvAirportEta) : string.Concat("ARRIVAL : ", resv.ETA),

                                    Property = resv.FacilityCode,
                                    Persons = resv.Persons,

                                    Nights = resv.NumberOfNights,
                                    Rooms = resv.Rooms,

                                    RoomType = airportType == 10 ? "" : string.Concat(resv.FacilityDescription, " - ", resv.RoomType),
                                    RateType = airportType == 10 ? "" : resv.RateType,

                                    ArrivalDate = airportType == 10 ? string.Concat("DEP : ", resv.ResvAirportEtd) : string.Concat("DEPARTURE : ", resv.ETD),
                                    DepartureDate = airportType == 10 ? "" : "QUERY"                                    
                                });
                            }
                        }
                        LocalSettingsService.ReservationsSelected = list;
                        LvReservationsOptions.ItemsSource = list;
                    }
                    else
                    {
                        // Both sides are lowercased for a case-insensitive match, and the pattern
                        // includes the trailing comma. A fixed message is shown and the bound list
                        // is kept.
                        if (status.Message.ToLower().Contains(("timed out,").ToLower()))
                        {
                            await DisplayAlert("Rare Instance", "The remote server returned an error: (404) Timeout.", "OK");
                            return;
                        }
                        else
                        {
                            // Clears the global data and the saved list, but not ItemsSource, so
                            // the old rows stay visible.
                            if (status.Message.ToLower().Contains("access to this webservice has exceeded the limit".ToLower()))
                            {
                                Global.ResvData = null;
                                LocalSettingsService.ReservationsSelected = null;
                                await DisplayAlert(string.Empty, status.Message, AppResources.OK);
                                return;
                            }
                            // Binds a single placeholder row with an empty ConfirmNo; selecting it
                            // triggers the "cannot be found" alert in
                            // LvReservationsOptions_ItemSelected.
                            if (status.Message.ToLower().Contains("No records have been found to update".ToLower()))
                            {
                                list.Add(new ReservationInformation
                                {
                                    RowNo = 0,
                                    ConfirmNo = string.Empty,
                                    Title = "",
                                    Name = "",
                                    Purpose = "",
                                    Code = "",
                                    Description = "",
                                    Processed = "",
                                    CardNo = "",
                                    Login = "",
                                    Duration = "QUERY",
                                    Longitude = "",

                                    Property = "",
                                    Persons = "",

                                    Nights = "",
                                    Rooms = "",

                                    RoomType = "",
                                    RateType = "",

                                    ArrivalDate = "",
                                    DepartureDate = "QUERY"
                                });
                                Global.ResvData = null;
                                LocalSettingsService.ReservationsSelected = null;
                                LvReservationsOptions.ItemsSource = list;
                            }
                            else
                            {
                                // Any other non-success message shows the SuccessFetch text from
                                // settings.
                                await DisplayAlert(string.Empty, LocalSettingsService.SuccessFetch, AppResources.OK);
                            }
                        }
                    }

                }
                catch (Exception ex)
                {
                    // Any exception thrown above ends here with the settings' Exception text, and
                    // the bound list is left unchanged.
                    await DisplayAlert(string.Empty, LocalSettingsService.Exception, AppResources.OK);
                }
            }
            else
            {
                // Reached when either stored credential is null or empty; no request is made.
                await DisplayAlert(string.Empty, "The local variables and production service variables in singlemo codebase doesn't seem to represent the standard.", AppResources.OK);
                return;
            }
        }

        async void TapMenuHome_Tapped(object sender, EventArgs e)
        {
            await NavigationService.NavigateToHomePage();
        }


        /// <summary>
        /// Saves the tapped row in ResvInfoSelected and clears the list selection so the same row
        /// can be tapped again. The catch absorbs any exception, including the null reference when
        /// SelectedItem is null.
        /// </summary>
        async void LvReservationsOptions_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                var data = (ReservationInformation)e.SelectedItem;

                LocalSettingsService.ResvInfoSelected = data;
                // Rows with no confirmation number, such as the placeholder row, show an alert and
                // stay on this page.
                if (data.ConfirmNo == (string.Empty) || data.ConfirmNo == null)
                {
                    LvReservationsOptions.SelectedItem = null;
                    await DisplayAlert("", "Your reservation details cannot be found.\n\n Please contact your nearest DortaRen Reservation Central or DortaRen Self Service Center", "Ok");
                    return;
                }
                // Every row built on this page has CardNo set to an empty string, so those rows
                // open SpecialOffersDetailPage; only a row with a non-empty CardNo opens
                // ReservationsDetailPage.
                if (data.CardNo == string.Empty)
                {
                    LvReservationsOptions.SelectedItem = null;
                    // Set before the push, so the flag is already true when the offers page is
                    // created.
                    Global.IsPageBackAllowed = true;
                    await Application.Current.MainPage.Navigation.PushAsync(new SpecialOffersDetailPage());
                }
                else
                {
                    LvReservationsOptions.SelectedItem = null;
                    await Application.Current.MainPage.Navigation.PushAsync(new ReservationsDetailPage());
                }

            }
            catch { return; }

        }
    }
}
