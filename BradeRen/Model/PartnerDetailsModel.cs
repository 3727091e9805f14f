/*
 * Holds a partner's display name and the URL of its name image.
 */
namespace BradeRen.Model
{
    public class PartnerDetailsModel
    {
        public string Name { get; set; }
        public string NameImageUrl { get; set; }
    }
}
