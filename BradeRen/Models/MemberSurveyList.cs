/*
 * Response shape for a member's surveys. A single ReturnObject holds the profile fields, one
 * active card, and separate open and closed survey lists that share a row type. Each row is text
 * except SurveyTextMultiLines, which turns escaped line breaks into real ones.
 */
using System.Collections.Generic;

namespace BradeRen.Models
{
    public class MemberSurveyList
    {
        public int StatusCode { get; set; }
        public string ErrorMessage { get; set; }
        public MemberSurveyListReturnObject ReturnObject { get; set; }
        public bool IsNextPageExists { get; set; }
        public string NextPageLink { get; set; }
    }

    public class MemberSurveyListReturnObject
    {
        public string TokenID { get; set; }
        public string UserID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string UserPhotoURL { get; set; }
        public string ScreenTitle { get; set; }
        /// <summary>
        /// Only one card is carried here, unlike the MemberCards lists elsewhere.
        /// </summary>
        public MembershipCard ActiveMemberCard { get; set; }
        public List<MemberSurveyListData> SurveyOpenList { get; set; }
        public List<MemberSurveyListData> SurveyClosedList { get; set; }
    }

    public class MemberSurveyListData
    {

        public string MemberSurveyID { get; set; }
        public string MemberAvgRating { get; set; }
        public string SurveyTitle { get; set; }
        public string SurveyText { get; set; }
        public string TransactionsID { get; set; }
        public string MemeberCardDetailID { get; set; }
        public string BillDate { get; set; }
        public string OutletBillAmount { get; set; }
        public string OutletBillDiscount { get; set; }
        public string OutletPax { get; set; }
        public string OutletCode { get; set; }
        public string OutletName { get; set; }

        public string SurveyTextMultiLines
        {
            get {
                // Replaces the two-character sequence backslash-n, not an actual newline, with the
                // platform newline. For example, "Rate us\nThanks" as received shows as two lines.
                // A null SurveyText yields null.
                return SurveyText?.Replace("\\n", System.Environment.NewLine);
            }
        }
    }
}
