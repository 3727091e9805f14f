/*
 * Voucher screen payload: token and user ids, a title, the member's cards and the list of voucher
 * details.
 */
using System.Collections.Generic;

namespace BradeRen.Models
{
    public class MemberViewVoucherReturnObject
    {
        public string TokenID { get; set; }
        public string UserID { get; set; }
        public string ScreenTitle { get; set; }
        public List<MembershipCard> MemberCards { get; set; }
        public List<MemberViewVouchersList> VoucherDetails { get; set; }
    }
}
