using System;
using System.Collections.Generic;

namespace RenneZo.Mobile
{
    /// <summary>
    /// The photo and video URLs of a property, already uploaded to blob storage.
    /// </summary>
    public class PhotosAndVideos
    {
        public string OwnerId { get; set; }
        public string PropertyId { get; set; }
        public string ListingId { get; set; }
        public List<string> PhotoUrls { get; set; }
        public List<VideoDetails> VideoUrls { get; set; }
        public string UploadedDate { get; set; }
        public string ActivityById { get; set; }
        public string ActivityByRole { get; set; }
        public DateTime ActivityDate { get; set; }
    }
}
