/*
 * Exercises feedback surveys for the GOLD card (5001): listing open and closed surveys, rating an
 * open one, refusing an incomplete one, and the prompt shown after login. Ratings are entered by
 * tapping a path that names the question row and the star. Results are checked both in the store
 * and on the rendered screen.
 */
using BradeRen.Models;
using BradeRen.Pages;
using Xamarin.Forms;
using Xunit;

namespace BradeRen.Tests
{
    public class SurveyTests : AppTest
    {
        // Logged in, on the GOLD card's (5001) feedbacks: S6001 open, S6002 closed.
        void OpenFeedbacks()
        {
            LogIn();
            Do("tap GOLD", "tap TapFeedbacks");
        }

        /// <summary>
        /// Shared by the open and closed lists, which bind the same item type; returns the survey
        /// IDs in shown order.
        /// </summary>
        List<string> Listed(string list) =>
            Get<IItemsHost>(list).SourceItems.Cast<MemberSurveyListData>().Select(v => v.MemberSurveyID).ToList();

        [Fact]
        public void ListShowsTheCardsOpenAndClosedSurveys()
        {
            OpenFeedbacks();
            Assert.IsType<SurveyListPage>(Page);
            Assert.Equal(new[] { "S6001" }, Listed("LvOpenSurveyList"));
            Assert.Equal(new[] { "S6002" }, Listed("LvClosedSurveyList"));
            Do("pick LvOpenSurveyList 1");
            Assert.IsType<SurveyViewUpdatePage>(Page);
            Assert.Equal("Your dinner at The Grand Kitchen", Get<Label>("LblSurveyTitle").Text);
        }

        [Fact]
        public void AnsweringAnOpenSurveyClosesItAndShowsItsRatings()
        {
            OpenFeedbacks();
            // Each tap path names a question row and a star count: question 1 gets 4, question 2
            // gets 5, and question 3 stays unrated.
            Do("pick LvOpenSurveyList 1", "tap LvSurveyQuestionsList/1/4", "tap LvSurveyQuestionsList/2/5", "type EntMemberFeedback Great food", "tap BtnUpdate");
            Assert.Equal("Thank you for sharing your feedback", Alert);
            var s = Store.Surveys.Single(v => v.MemberSurveyID == "S6001");
            Assert.Equal(("Closed", "Great food"), (s.Status, s.Feedback));
            // The unrated third question is stored as 0, yet the survey still closes.
            Assert.Equal(new[] { 4, 5, 0 }, s.Questions.Select(q => q.Rating));
            Do("answer OK");
            Assert.IsType<SurveyListPage>(Page);
            Assert.Empty(Listed("LvOpenSurveyList"));
            // The row is found by ID and turned into a 1-based pick, so the test does not depend
            // on the closed list's order.
            Do("pick LvClosedSurveyList " + (Listed("LvClosedSurveyList").IndexOf("S6001") + 1));
            Assert.IsType<SurveyViewPage>(Page);
            var screen = Screen.Render();
            Assert.Contains("1) Q1 | Food | ★★★★☆", screen);
            Assert.Contains("2) Q2 | Service | ★★★★★", screen);
            Assert.Equal("Great food", Get<Label>("LblMemberFeedback").Text);
        }

        [Fact]
        public void MissingMandatoryAnswerIsRefusedWithTheMessage()
        {
            OpenFeedbacks();
            Do("pick LvOpenSurveyList 1", "tap LvSurveyQuestionsList/1/4", "tap BtnUpdate");
            Assert.Equal("Please share rating for all mandatory questions!", Alert);
            var questions = Get<IItemsHost>("LvSurveyQuestionsList").SourceItems.Cast<MemberSurveyDetailsQListData>();
            // Only question 2 is flagged, although question 3 is also unrated.
            Assert.Equal(new[] { false, true, false }, questions.Select(q => q.IsShowError));
            var s = Store.Surveys.Single(v => v.MemberSurveyID == "S6001");
            Assert.Equal("Open", s.Status);
            Assert.All(s.Questions, q => Assert.Equal(0, q.Rating));
        }

        [Fact]
        public void LoginShowsTheOpenSurveyPromptLeadingToThePendingList()
        {
            StartInstalled();
            Do("type EntMobile 9876543210", "type EntPassword Pass1234", "tap BtnLogin");
            Assert.IsType<HomePage>(Page);
            Assert.Equal("Share Your Feedback!", Dialogs.Current.Title);
            Do("answer Now");
            Assert.IsType<SurveyPendingListPage>(Page);
            // Reached from the login prompt, this list holds S6003 ahead of S6001, more than the
            // GOLD card's own open list showed.
            Assert.Equal(new[] { "S6003", "S6001" }, Listed("LvOpenSurveyList"));
        }
    }
}
