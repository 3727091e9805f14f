/*
 * Request fields for one survey's details, naming the survey by VCharMemberSurveyID.
 */
namespace BradeRen.Models
{
    public class MemberSurveyDetailsPara
    {
        public string VCharDeviceID { get; set; }
        public string VCharTokenID { get; set; }
        public string VCharUserID { get; set; }
        public string VCharUserCardID { get; set; }
        public string VCharMemberSurveyID { get; set; }
    }
    /// <summary>
    /// A pair of a question detail id and its rating, both as strings.
    /// </summary>
    public class SurveyQListUpdate {
        public string MSDetailID { get; set; }
        public string MRating { get; set; }
    }
}
