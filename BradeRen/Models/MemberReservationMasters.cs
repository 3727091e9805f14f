/*
 * Response shape for the master lists behind a reservation. For each member it carries the cards
 * plus lists of usable vouchers, properties and whom the booking can be for. Each option list is a
 * pair of a code or value and a display name, all as text.
 */
using System.Collections.Generic;

namespace BradeRen.Models
{
    public class MemberReservationMasters
    {
        public int StatusCode { get; set; }
        public string ErrorMessage { get; set; }
        public List<MemberReservationMastersReturnObject> ReturnObject { get; set; }
        public bool IsNextPageExists { get; set; }
        public string NextPageLink { get; set; }
    }

    /// <summary>
    /// Unlike the other member payloads, this one has no TopBannersList.
    /// </summary>
    public class MemberReservationMastersReturnObject
    {
        public string TokenID { get; set; }
        public string UserID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string UserPhotoURL { get; set; }
        public string ScreenTitle { get; set; }
        public List<MembershipCard> MemberCards { get; set; }
        public List<ReservationVouchersList> VouchersList { get; set; }
        public List<ReservationPropertyList> PropertyList { get; set; }
        public List<ReservationForList> ReservationForList { get; set; }
    }

    /// <summary>
    /// VoucherNumber and PropertyCode below are the codes, and VoucherName and PropertyName are the
    /// labels.
    /// </summary>
    public class ReservationVouchersList
    {
        public string VoucherNumber { get; set; }
        public string VoucherName { get; set; }
    }

    public class ReservationPropertyList
    {
        public string PropertyCode { get; set; }
        public string PropertyName { get; set; }
    }

    public class ReservationForList
    {
        public string ReservationForName { get; set; }
        public string ReservationForValue { get; set; }
    }
}
