/*
 * Result payload for a reservation, holding only a reservation id.
 */
namespace BradeRen.Models
{
    public class MemberReservationReturnObject
    {
        public string ReservationID { get; set; }
    }
}
