/*
 * Describes a membership tier by name and ID, with flags for previous-membership use and blocking.
 */
namespace BradeRen.Model
{
    public class MembershipTierModel
    {
        public string TierName { get; set; }
        public int MembershipID { get; set; }
        public bool UsePreviousMemebership { get; set; }
        public bool IsMembershipBlocked { get; set; }
    }
}
