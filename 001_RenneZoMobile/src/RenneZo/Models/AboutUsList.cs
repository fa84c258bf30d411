/*
 * Holds one about entry: its AboutType kind, three texts, and a video with its preview image.
 */
namespace RenneZo.Models
{
    public class AboutUsList
    {
        public AboutType Id { get; set; }
        public string Title { get; set; }
        public string SubTitle { get; set; }
        public string Description { get; set; }
        public string VideoImage { get; set; }
        public string VideoUrl { get; set; }
    }
}
