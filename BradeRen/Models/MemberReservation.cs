/*
 * Status envelope for a reservation request, carrying a status code, error text, a result list and
 * paging fields.
 */
using System.Collections.Generic;

namespace BradeRen.Models
{
    public class MemberReservation
    {
        public int StatusCode { get; set; }
        public string ErrorMessage { get; set; }
        public List<MemberReservationReturnObject> ReturnObject { get; set; }
        public bool IsNextPageExists { get; set; }
        public string NextPageLink { get; set; }
    }

}
