/*
 * Plain request data for a property's media: the owner, property and listing ids, a partition key,
 * hire and upload dates as text, photo and video URL lists, and who last acted, in which role and
 * when.
 */
using System;
using System.Collections.Generic;

namespace RenneZo.Mobile
{
    /// <summary>
    /// A photographer order (IsSelfPosting false) for a property.
    /// </summary>
    public class PhotosAndVideosParams
    {
        public string OwnerId { get; set; }
        public string PropertyId { get; set; }
        public string ListingId { get; set; }
        public string PartitionKey { get; set; }
        public bool IsSelfPosting { get; set; }
        public string HireDate { get; set; }
        public string UploadedDate { get; set; }
        public List<string> PhotoUrls { get; set; }
        public List<VideoDetails> VideoUrls { get; set; }
        public string ActivityById { get; set; }
        public string ActivityByRole { get; set; }
        public DateTime ActivityDate { get; set; }
    }
}
