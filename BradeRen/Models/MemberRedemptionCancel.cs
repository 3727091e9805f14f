/*
 * Status envelope returned for a redemption cancel request. It holds a status code, error text, a
 * result list and paging fields.
 */
using System.Collections.Generic;

namespace BradeRen.Models
{
    public class MemberRedemptionCancel
    {
        public int StatusCode { get; set; }
        public string ErrorMessage { get; set; }
        public List<MemberRedemptionCancelReturnObject> ReturnObject { get; set; }
        public bool IsNextPageExists { get; set; }
        public string NextPageLink { get; set; }
    }
}
