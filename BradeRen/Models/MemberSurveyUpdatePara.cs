/*
 * Request fields for submitting a survey: the usual identifiers, the survey id, free-text feedback
 * and the answers.
 */
namespace BradeRen.Models
{
    public class MemberSurveyUpdatePara
    {
        public string VCharDeviceID { get; set; }
        public string VCharTokenID { get; set; }
        public string VCharUserID { get; set; }
        public string VCharUserCardID { get; set; }
        public string VCharMemberSurveyID { get; set; }
        public string VCharMemberFeedback { get; set; }
        /// <summary>
        /// The answers travel as one string, named as XML, which the caller builds.
        /// </summary>
        public string VCharSurveyDetailsXMLList { get; set; }        
    }
}
