/*
 * Response shape for one survey. Here ReturnObject is a single object rather than a list. The file
 * also defines the survey header record and the per-question rows. Each question row adds
 * StarColor, a color worked out from its BackgroundColorCode, and an IsShowError flag that can be
 * set on the row.
 */
namespace BradeRen.Models
{
    public class MemberSurveyDetails
    {
        public int StatusCode { get; set; }
        public string ErrorMessage { get; set; }
        public MemberSurveyDetailsReturnObject ReturnObject { get; set; }
        public bool IsNextPageExists { get; set; }
        public string NextPageLink { get; set; }
    }

    public class MemberSurveyDetailsMstData
    {
        public string MemberSurveyID { get; set; }
        public string SurveyTitle { get; set; }
        public string SurveyText { get; set; }
        public string MemberAvgRating { get; set; }
        public string MemberAvgRatingStars { get; set; }
        public string MemberFeedback { get; set; }
        public string SurveyStatus { get; set; }
        public string BillDate { get; set; }
        public string OutletBillAmount { get; set; }
        public string OutletBillDiscount { get; set; }
        public string OutletPax { get; set; }
        public string OutletCode { get; set; }
        public string OutletName { get; set; }
    }

    public class MemberSurveyDetailsQListData
    {
        public string MemberSurveyDetailID { get; set; }
        public string DisplayOrder { get; set; }
        public string BackgroundColorCode { get; set; }
        public string IsMandatory { get; set; }
        public string MemberRating { get; set; }
        public string MemberRatingStars { get; set; }
        public string SurveyQuestionID { get; set; }
        public string SurveyQuestionText { get; set; }
        public string Questiontype { get; set; }
        public string AnswerOptions { get; set; }

        public Xamarin.Forms.Color StarColor
        {
            get {
                // Whitespace is trimmed before the test, so a null, empty or blank code falls
                // through to the fixed default #3F3C3D. For example, " #FF0000 " is passed to
                // FromHex as "#FF0000".
                if (!string.IsNullOrEmpty(BackgroundColorCode?.Trim()))
                    return Xamarin.Forms.Color.FromHex(BackgroundColorCode.Trim());

                return Xamarin.Forms.Color.FromHex("#3F3C3D");
            }
        }
        /// <summary>
        /// IsShowError has no logic here and keeps whatever value was last set on it.
        /// </summary>
        public bool IsShowError { get; set; }
    }

}
