/*
 * Vendor media record that moves as JSON and is cached in SQLite. PhotoUrls and VideoUrls are the
 * lists seen by JSON and are skipped by SQLite. Each list is backed by a string column, skipped by
 * JSON, that holds the serialized list. Reading a list deserializes its blob, and assigning a list
 * serializes it again.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using SQLite;

namespace RenneZo.Mobile
{
    public class VendorPhotosAndVideos
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("vendorId")]
        public string VendorId { get; set; }

        [JsonProperty("docType")]
        public string DocType { get; set; }

        [JsonProperty("partitionKey")]
        public string PartitionKey { get; set; }

        [JsonProperty("activityById")]
        public string ActivityById { get; set; }

        [JsonProperty("activityByRole")]
        public string ActivityByRole { get; set; }

        [JsonProperty("activityDate")]
        public DateTime ActivityDate { get; set; }

        //Store Json Array of PhotoUrls in Sqlite DB
        [JsonIgnore]
        public string PhotoUrlsBlob { get; set; }

        [Ignore]
        [JsonProperty("photoUrls")]
        public List<string> PhotoUrls
        {
            get
            {
                // A null or empty blob gives null, not an empty list, so callers have to check the
                // result before iterating.
                if (string.IsNullOrEmpty(PhotoUrlsBlob))
                {
                    return null;
                }
                return PhotoUrlsBlob.Deserialize<List<string>>();
            }
            set { PhotoUrlsBlob = JsonConvert.SerializeObject(value); }
        }


        //Store Json Array of VideoUrls in Sqlite DB
        [JsonIgnore]
        public string VideoUrlsBlob { get; set; }

        [Ignore]
        [JsonProperty("videoUrls")]
        public List<VideoDetails> VideoUrls
        {
            get
            {
                if (string.IsNullOrEmpty(VideoUrlsBlob))
                {
                    return null;
                }
                return VideoUrlsBlob.Deserialize<List<VideoDetails>>();
            }
            // Assigning a list replaces the whole blob. Adding items to the list returned by the
            // getter does not change VideoUrlsBlob.
            set { VideoUrlsBlob = JsonConvert.SerializeObject(value); }
        }
    }
}
