/*
 * Response shape for the reservation options shown to a member. It is the status envelope, then
 * for each member the profile fields, cards, banners and a list of options. Each option carries a
 * title, text and a type, all strings.
 */
using System.Collections.Generic;

namespace BradeRen.Models
{
    public class MemberReservationOptions
    {
        public int StatusCode { get; set; }
        public string ErrorMessage { get; set; }
        public List<MemberReservationOptionsReturnObject> ReturnObject { get; set; }
        public bool IsNextPageExists { get; set; }
        public string NextPageLink { get; set; }
    }

    public class MemberReservationOptionsReturnObject
    {
        public string TokenID { get; set; }
        public string UserID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string UserPhotoURL { get; set; }
        public string ScreenTitle { get; set; }
        public List<MembershipCard> MemberCards { get; set; }
        public List<TopBanners> TopBannersList { get; set; }
        public List<ReservationOptionsList> ReservationOptions { get; set; }

    }

    public class ReservationOptionsList
    {
        public string ReservationTitle { get; set; }
        public string ReservationText { get; set; }
        /// <summary>
        /// ReservationType is kept as text, and no set of allowed values is enforced here.
        /// </summary>
        public string ReservationType { get; set; }
    }
}
