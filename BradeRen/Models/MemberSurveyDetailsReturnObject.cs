/*
 * Survey screen payload: a title, the active member card, the survey header data and the list of
 * question rows.
 */
using System.Collections.Generic;

namespace BradeRen.Models
{
    public class MemberSurveyDetailsReturnObject
    {
        public string ScreenTitle { get; set; }
        public MembershipCard ActiveMemberCard { get; set; }
        public MemberSurveyDetailsMstData SurveyDetailsMst { get; set; }
        public List<MemberSurveyDetailsQListData> SurveyDetailsQList { get; set; }
    }
}
