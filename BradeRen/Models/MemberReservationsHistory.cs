/*
 * Response shape for a member's reservation history. It is the status envelope, then for each
 * member the profile fields, cards, banners and a list of past reservations. Each reservation row
 * keeps every value as text, including dates, counts and the status.
 */
using System.Collections.Generic;

namespace BradeRen.Models
{
    public class MemberReservationsHistory
    {
        public int StatusCode { get; set; }
        public string ErrorMessage { get; set; }
        public List<MemberReservationsHistoryReturnObject> ReturnObject { get; set; }
        public bool IsNextPageExists { get; set; }
        public string NextPageLink { get; set; }
    }

    public class MemberReservationsHistoryReturnObject
    {
        public string TokenID { get; set; }
        public string UserID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string UserPhotoURL { get; set; }
        public string ScreenTitle { get; set; }
        public List<MembershipCard> MemberCards { get; set; }
        public List<TopBanners> TopBannersList { get; set; }
        public List<MemberReservationsHistoryList> ReservationsHistoryList { get; set; }
        
    }

    /// <summary>
    /// One reservation: its identifiers, type and target, reservation date, PNR number, status,
    /// property, check-in date, stay length, head count, message and voucher name.
    /// </summary>
    public class MemberReservationsHistoryList
    {
        public string ReservationID { get; set; }
        public string ReservationType { get; set; }
        public string ReservationFor { get; set; }
        public string ReservationDate { get; set; }
        public string PNRNumber { get; set; }
        public string ReservationStatus { get; set; }
        public string PropertyName { get; set; }
        /// <summary>
        /// CheckInDate, NoOfDays and NoOfPeople match by name the date and counts sent in
        /// MemberReservationPara, and they are also strings.
        /// </summary>
        public string CheckInDate { get; set; }
        public string NoOfDays { get; set; }
        public string NoOfPeople { get; set; }
        public string GuestMessage { get; set; }
        public string VoucherName { get; set; }
    }
}
