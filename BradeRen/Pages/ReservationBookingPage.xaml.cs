/*
 * Loads reservation options for the current membership card and then collects and submits a
 * booking request. The constructor lays out the page, keeps the reservation type and starts an
 * asynchronous load that fills the card labels, the notification badge and the voucher, hotel and
 * reservation-for pickers. The check-in entry and a date picker work as a pair: focusing the entry
 * opens the picker, choosing a date writes it back as text, and a tap clears both. The process
 * button validates the form, builds the request from stored preferences, the global card id and
 * the picker selections, posts it, shows the returned request number and pops the page.
 */
using BradeRen.Helpers;
using BradeRen.Models;
using BradeRen.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeRen.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReservationBookingPage : ContentPage
    {
        /// <summary>
        /// One service instance serves both the masters fetch in UpdateMasters and the booking post
        /// in BtnProcess_Clicked.
        /// </summary>
        ApiService apiSerivce = new ApiService();
        /// <summary>
        /// Set when a date is chosen and cleared by the tap handler; the booking request takes its
        /// date from the entry text instead.
        /// </summary>
        public DateTime? SelectedDate;
        /// <summary>
        /// Written on every hotel picker change; submission reads PckHotel.SelectedItem directly
        /// rather than this index.
        /// </summary>
        int SelectedHotelIndex;
        /// <summary>
        /// Sent as the transaction type in both requests; the value "F" also makes choosing a
        /// voucher mandatory in ValidateBookingForm.
        /// </summary>
        string strReservationType;
        /// <summary>
        /// These lists are replaced by UpdateMasters and become null when the response leaves a
        /// list out, which is why each is null-checked before binding.
        /// </summary>
        List<ReservationVouchersList> VouchersList = new List<ReservationVouchersList>();
        List<ReservationPropertyList> PropertyList = new List<ReservationPropertyList>();
        /// <summary>
        /// Shares its name with its element type, so inside this class ReservationForList refers to
        /// this field unless used as a type.
        /// </summary>
        List<ReservationForList> ReservationForList = new List<ReservationForList>();
        /// <summary>
        /// Overwritten on submission by casting each picker's SelectedItem; the voucher one may end
        /// up null when no voucher is chosen.
        /// </summary>
        ReservationVouchersList SelectedPckVoucher = new ReservationVouchersList();
        ReservationPropertyList SelectedPckHotel = new ReservationPropertyList();
        ReservationForList SelectedPckReservationFor = new ReservationForList();
        /// <summary>
        /// UpdateMasters is async void, so the constructor returns before the data arrives and the
        /// pickers stay empty until the response is handled. The date picker starts at tomorrow and
        /// cannot go earlier: opened on 10 March, the earliest check-in is 11 March.
        /// </summary>
        public ReservationBookingPage(ReservationOptionsList reservationOptionsList)
        {
            // Must run first, because SetPageUI and the lines after it use elements named in the
            // XAML.
            InitializeComponent();
            SetPageUI();
            strReservationType = reservationOptionsList.ReservationType;
            UpdateMasters(reservationOptionsList);
            DpDate.Date = DateTime.Today.AddDays(1);
            DpDate.MinimumDate = DateTime.Today.AddDays(1);
        }

        void SetPageUI()
        {
            // On a tablet 1024 units wide, the middle column is fixed at 720 and the two star
            // columns split the remaining 304, giving 152 on each side; narrower screens keep the
            // XAML layout.
            if (Device.Idiom == TargetIdiom.Tablet && GlobalVar.GlobalDevideScreenWidth > 720)//720 is taken from the android size of the phone it looks -big for android and small for iphone
            {
                StackLayoutNavigation.WidthRequest = 720;

                gridColumn0.Width = new GridLength(1, GridUnitType.Star);
                gridColumn1.Width = new GridLength(720);
                gridColumn2.Width = new GridLength(1, GridUnitType.Star);


            }
        }
        /// <summary>
        /// Requests the masters for the given reservation type, stops with an error message on a
        /// non-200 status or an empty result, and otherwise binds only the first returned object to
        /// the page.
        /// </summary>
        private async void UpdateMasters(ReservationOptionsList reservationOptionsList)
        {
            try
            {
                LblReservationOption.Text = reservationOptionsList.ReservationTitle;

                MemberReservationMastersPara memberReservationMastersPara = new MemberReservationMastersPara();
                // Missing preference keys are sent as empty strings rather than null.
                memberReservationMastersPara.VCharDeviceID = Preferences.Get("AppUniqueID", "");
                memberReservationMastersPara.VCharTokenID = Preferences.Get("TokenID", "");
                memberReservationMastersPara.VCharUserID = Preferences.Get("UserID", "");
                memberReservationMastersPara.VCharUserCardID = GlobalVar.GlobalUserCardID;
                memberReservationMastersPara.VCharTransType = reservationOptionsList.ReservationType;

                MemberReservationMasters memberReservationMasters = await apiSerivce.GetReservationsMastersList(memberReservationMastersPara);

                if (memberReservationMasters.StatusCode != 200)
                {
                    ValidationHelper.ShowErrorMsg("Connection Failed");
                    return;
                }

                List<MemberReservationMastersReturnObject> returnObjects = memberReservationMasters.ReturnObject;

                if (returnObjects == null || returnObjects.Count == 0)
                {
                    ValidationHelper.ShowErrorMsg("Data Not Found");
                    return;
                }

                //INTIALIZED OBJECTS
                LblNavigationTitle.Text = (returnObjects.FirstOrDefault().ScreenTitle) ?? "";
                // Each collection goes through ?.ToList(), so a missing collection yields null
                // instead of throwing.
                List<MembershipCard> membershipCards = returnObjects.First().MemberCards?.ToList();

                VouchersList = returnObjects.First().VouchersList?.ToList();
                PropertyList = returnObjects.First().PropertyList?.ToList();
                ReservationForList = returnObjects.First().ReservationForList?.ToList();
                if (membershipCards != null && membershipCards.Count > 0)
                {
                    // Only the first card is shown, even when several are returned.
                    MembershipCard membershipCard = membershipCards.FirstOrDefault();
                    LblCardNo.Text = (membershipCard.CardNo ?? "");
                    LblCardExpiry.Text = (membershipCard.CardExpiry ?? "");
                    EntMemberName.Text = (membershipCard.NameOnCard ?? "");
                    EntCardNo.Text = (membershipCard.CardNo ?? "");
                    // "0" or an empty string hides the badge; any other value, such as "3", shows
                    // it with that text.
                    if (membershipCard.NewMessages == "0" || membershipCard.NewMessages == "")
                    {
                        FrmMenuNotification.IsVisible = false;
                    }
                    else
                    {
                        FrmMenuNotification.IsVisible = true;
                        LblMenuNotifications.Text = membershipCard.NewMessages;
                    }
                }
                if (VouchersList != null)
                {
                    // The picker gets a separate list, so later changes to the field do not alter
                    // its items.
                    PckVoucher.ItemsSource = VouchersList.ToList();
                }
                if (PropertyList != null)
                {
                    PckHotel.ItemsSource = PropertyList.ToList();
                }
                if (ReservationForList != null)
                {
                    PckReservationFor.ItemsSource = ReservationForList.ToList();
                }
            }
            catch (ArgumentNullException)
            {
                ValidationHelper.ShowErrorMsg("Connection Failed");
            }
            catch (Exception)
            {
                ValidationHelper.ShowErrorMsg("Connection Failed");
            }
        }

        /// <summary>
        /// Shows the field's label, puts tomorrow in an empty entry, then parses the entry text
        /// into the date picker. The entry gives up focus and the picker takes it, so a date dialog
        /// is shown instead of the keyboard.
        /// </summary>
        private void EntCheckInDate_Focused(Object sender, FocusEventArgs e)
        {
            LblCheckInDate.IsVisible = true; 

            if (String.IsNullOrEmpty(EntCheckInDate.Text))
            {
                EntCheckInDate.Text = DateTime.Today.AddDays(1).ToString("dd-MMM-yyyy");
            }
            DpDate.IsVisible = true;

            DpDate.Date = Convert.ToDateTime(EntCheckInDate.Text);
            DpDate.MinimumDate = DateTime.Today.AddDays(1);

            EntCheckInDate.Unfocus();
            DpDate.Focus();

        }
        /// <summary>
        /// Clears the stored date and the text and hides the label, so validation will ask for a
        /// check-in date again.
        /// </summary>
        private void TapCheckInDate_Tapped(Object sender, EventArgs e)
        {
            SelectedDate = null;
            EntCheckInDate.Text = string.Empty;
            LblCheckInDate.IsVisible = false;
        }
        /// <summary>
        /// Writes the chosen date in the same dd-MMM-yyyy form the focus handler uses, e.g.
        /// 11-Mar-2030.
        /// </summary>
        private void DpDate_DateSelected(Object sender, DateChangedEventArgs e)
        {
            SelectedDate = e.NewDate;
            EntCheckInDate.Text = e.NewDate.ToString("dd-MMM-yyyy");
        }

        private void PckHotel_SelectedIndexChanged(object sender, EventArgs e)
        {
            Picker pickerHotelName = (Picker)sender;
            SelectedHotelIndex = pickerHotelName.SelectedIndex;

        }

        /// <summary>
        /// Hides the button and starts the busy indicator so the request cannot be sent twice. Each
        /// failure path stops the indicator and shows the button again, except the empty-result
        /// path. On success it shows the first returned ReservationID and pops back.
        /// </summary>
        private async void BtnProcess_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (!ValidateBookingForm())
                {
                    await DisplayAlert("Oops!", "Enter Correct Data", "Close");
                    return;
                }

                BtnProcess.IsVisible = false;
                BusyIndicator.IsRunning = true;

                String strVouchereNumber = "";
                // Validation guarantees a hotel and a reservation-for choice here; the voucher is
                // optional unless the type is "F", and without one an empty voucher number is
                // sent.
                SelectedPckHotel = (ReservationPropertyList)PckHotel.SelectedItem;
                SelectedPckReservationFor = (ReservationForList)PckReservationFor.SelectedItem;
                SelectedPckVoucher = (ReservationVouchersList)PckVoucher.SelectedItem;
                if (SelectedPckVoucher != null)
                {
                    strVouchereNumber = SelectedPckVoucher.VoucherNumber;
                }
                MemberReservationPara memberReservationPara = new MemberReservationPara();
                memberReservationPara.VCharDeviceID = Preferences.Get("AppUniqueID", "");
                memberReservationPara.VCharTokenID = Preferences.Get("TokenID", "");
                memberReservationPara.VCharUserID = Preferences.Get("UserID", "");
                memberReservationPara.VCharUserCardID = GlobalVar.GlobalUserCardID;
                memberReservationPara.VCharTransType = strReservationType;
                memberReservationPara.VCharPropertyCode = SelectedPckHotel.PropertyCode;
                memberReservationPara.VCharReservationFor = SelectedPckReservationFor.ReservationForValue;
                // Dates, day counts and people counts are sent as the raw entry text; validation
                // has already rewritten the date from the picker.
                memberReservationPara.DtFromDate = EntCheckInDate.Text;
                memberReservationPara.VCharNoOfDays = EntNoOfDays.Text;
                memberReservationPara.VCharNoOfPeople = EntPeople.Text;
                memberReservationPara.VCharVoucherNumber = strVouchereNumber;
                memberReservationPara.VCharGuestMessage = EntGuestMessage.Text;

                MemberReservation memberReservation = await apiSerivce.PostReservationsBooking(memberReservationPara);
                BusyIndicator.IsRunning = false;

                // A null response is treated as a connection failure, while a non-200 status shows
                // the server's own error message.
                if (memberReservation == null)
                {
                    BtnProcess.IsVisible = true;
                    await DisplayAlert("Oops!", "Connection Failed", "Cancel");
                    return;
                }
                if (memberReservation.StatusCode != 200)
                {
                    BtnProcess.IsVisible = true;
                    ValidationHelper.ShowErrorMsg(memberReservation.ErrorMessage ?? "");
                    return;
                }
                List<MemberReservationReturnObject> returnObj = memberReservation.ReturnObject;
                if (returnObj == null || returnObj.Count == 0)
                {
                    ValidationHelper.ShowErrorMsg("Response Failed, Please check Reservation History");
                    return;
                }
                MemberReservationReturnObject memberReservationReturnObject = returnObj.FirstOrDefault();
                await DisplayAlert("Congratulations!", "Your Request No. is " + memberReservationReturnObject.ReservationID, "OK");
                await Navigation.PopAsync();
            }
            catch (ArgumentNullException)
            {
                BusyIndicator.IsRunning = false;
                BtnProcess.IsVisible = true;
                ValidationHelper.ShowErrorMsg("Response Failed, Please check Reservation History");
            }
            catch (Exception)
            {
                BusyIndicator.IsRunning = false;
                BtnProcess.IsVisible = true;
                ValidationHelper.ShowErrorMsg("Connection Failed");
            }
        }

        /// <summary>
        /// The pop is not awaited, so the handler returns before the page is removed.
        /// </summary>
        private void BtnCancel_Clicked(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }

        /// <summary>
        /// Runs every check even after one fails, so each error label is updated in one pass, and
        /// returns false if any check fails.
        /// </summary>
        private bool ValidateBookingForm()
        {
            bool isValid = true;

            // A non-empty entry is overwritten from the date picker to keep the two in sync, while
            // an empty entry stays empty so the date check reports "Select Check-In Date".
            if (!String.IsNullOrEmpty(EntCheckInDate.Text))
            {
                EntCheckInDate.Text = DpDate.Date.ToString("dd-MMM-yyyy");
            }

            if (!ValidationHelper.CheckIsValidDate(EntCheckInDate.Text ?? "", true, LblEntCheckInDateError, "Select Check-In Date"))
            {
                isValid = false;
            }

            if (!ValidationHelper.CheckIsValidNumber(EntNoOfDays.Text ?? "", true, LblEntNoOfDaysError, "Enter No. Of Days"))
            {
                isValid = false;
            }

            if (!ValidationHelper.CheckIsValidNumber(EntPeople.Text ?? "", true, LblEntPeopleError, "Enter No. Of People"))
            {
                isValid = false;
            }

            if (!ValidationHelper.CheckIsPickerSelectIndexEmpty(PckHotel.SelectedIndex, LblPckHotelError, "Select Hotel"))
            {
                isValid = false;
            }

            if (!ValidationHelper.CheckIsPickerSelectIndexEmpty(PckReservationFor.SelectedIndex, LblPckReservationForError, "Select Reservation For"))
            {
                isValid = false;
            }

            // A voucher is required only for reservation type "F"; for other types the voucher
            // picker may be left unselected.
            if (strReservationType == "F")
            {
                if (!ValidationHelper.CheckIsPickerSelectIndexEmpty(PckVoucher.SelectedIndex, LblPckVoucherError, "Select Voucher You Want To Use"))
                {
                    isValid = false;
                }
            }

            return isValid;
        }

        private void TapMenuNotifications_Tapped(object sender, EventArgs e)
        {
            // Opens the notifications list for the same card id that this page used for its
            // requests.
            Navigation.PushAsync(new NotificationsListPage(GlobalVar.GlobalUserCardID));
        }

        private void TapMenuHome_Tapped(object sender, EventArgs e)
        {
            // Clears the selected card and replaces the whole main page with a new master page
            // whose detail shows the home page, dropping the current navigation stack.
            GlobalVar.GlobalUserCardID = null;

            MasterPage masterPage = new MasterPage();
            Application.Current.MainPage = masterPage;
            masterPage.Detail = new NavigationPage(new HomePage());
        }
    }

}
