/*
 * Empty response payload for a survey update; it carries no fields.
 */
namespace BradeRen.Models
{
    public class MemberSurveyUpdateReturnObject
    {
    }
}
