/*
 * Testimonial record that SQLite stores with its item list flattened into one JSON string column.
 * TestimonialList reads and writes that column: the getter deserializes TestimonialListBlob and
 * returns null when the blob is null or empty, and the setter serializes the whole list back.
 */
using Newtonsoft.Json;
using SQLite;
using System;
using System.Collections.Generic;

namespace RenneZo.Mobile
{
    public class TestimonialList
    {
        public string Title { get; set; }
        public string UserName { get; set; }
        public string UserCompany { get; set; }
        public string UserImage { get; set; }
        public string Header { get; set; }
        public string Caption { get; set; }
        public string Description { get; set; }
        public string VideoImage { get; set; }
        public string VideoUrl { get; set; }
        public DateTime PostedOn { get; set; }
    }

    public class Testimonials
    {
        public string Id { get; set; }
        public string DocType { get; set; }
        public string CultureInfo { get; set; }
        public string TestimonialListBlob { get; set; }
        [JsonProperty("ItemsList")]
        [Ignore]
        public List<TestimonialList> TestimonialList
        {
            get
            {
                if (string.IsNullOrEmpty(TestimonialListBlob))
                {
                    return null;
                }
                return TestimonialListBlob.Deserialize<List<TestimonialList>>();
            }
            // Only this setter updates the blob, so changes to a list returned by the getter reach
            // the blob only when that list is assigned back.
            set { TestimonialListBlob = JsonConvert.SerializeObject(value); }
        }
    }
}
