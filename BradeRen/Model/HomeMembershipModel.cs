/*
 * Holds a membership's tier name, ID and previous-membership flag, with an optional expiry date.
 */
using System;

namespace BradeRen.Model
{
    public class HomeMembershipModel
    {
        public string TierName { get; set; }
        public int MembershipID { get; set; }
        public bool UsePreviousMemebership { get; set; }
        public DateTime? ExpiryDate { get; set; }
    }
}
