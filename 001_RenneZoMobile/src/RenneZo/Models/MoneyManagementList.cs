/*
 * Holds one money management entry: three texts, a video with its preview image, and an icon.
 */
namespace RenneZo.Models
{
    public class MoneyManagementList
    {
        public string Title { get; set; }
        public string SubTitle { get; set; }
        public string Description { get; set; }
        public string VideoImage { get; set; }
        public string VideoUrl { get; set; }
        public string Icon { get; set; }
    }
}
