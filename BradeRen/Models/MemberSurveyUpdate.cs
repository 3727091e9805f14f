/*
 * Status envelope for a survey update, with a single ReturnObject rather than a list.
 */
namespace BradeRen.Models
{
    public class MemberSurveyUpdate
    {
        public int StatusCode { get; set; }
        public string ErrorMessage { get; set; }
        public MemberSurveyUpdateReturnObject ReturnObject { get; set; }
        public bool IsNextPageExists { get; set; }
        public string NextPageLink { get; set; }
    }

}
