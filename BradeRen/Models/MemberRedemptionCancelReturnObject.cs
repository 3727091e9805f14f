/*
 * Empty response payload for a redemption cancel; it carries no fields.
 */
namespace BradeRen.Models
{
    public class MemberRedemptionCancelReturnObject
    {
    }
}
