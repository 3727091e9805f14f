/*
 * A static class with no members.
 */
namespace BradeRen.Models
{
    public static class SurveyModel
    {
    }
}
