/*
 * Wraps an array of on-demand vouchers, which stays null unless set.
 */
namespace BradeRen.Model
{
    public class OnDemandGetModel
    {
        public OnDemandsModel[] OnDemand { get; set; }
    }
}
