/*
 * Plain data holder pairing a link address with an icon name.
 */
namespace RenneZo.Models
{
    public class AboutUsLinks
    {
        public string Url { get; set; }
        public string IconName { get; set; }
    }
}
