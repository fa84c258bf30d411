/*
 * Pairs a video URL with the URL of its thumbnail image.
 */
namespace RenneZo.Mobile
{
    public class VideoDetails
    {
        public string VideoUrl { get; set; }
        public string ThumbnailUrl { get; set; }
    }
}
