/*
 * Plain data shapes for informational content that is read from JSON by Newtonsoft.Json, some of
 * which are also stored through SQLite-net. Information groups the about, agreements, contact,
 * video, pricing, trend and money sections, and HowItWorks holds a list of categories. FAQ keeps
 * its two question lists as JSON text in string columns. It exposes them through [Ignore]
 * properties that parse that text on each read and rewrite it on each write.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using SQLite;


namespace RenneZo.Models
{
    public class FAQ
    {
        public string Id { get; set; }
        public string DocType { get; set; }
        public string CultureInfo { get; set; }
        /// <summary>
        /// Stored text behind FaqList. The list property keeps no field of its own, so edits made
        /// to a returned list reach this column only when the list is assigned back.
        /// </summary>
        public string FaqListBlob { get; set; }
        public string LibraryListBlob { get; set; }

        /// <summary>
        /// [Ignore] keeps SQLite-net from mapping the list, while JsonProperty keeps the JSON key
        /// FaqList. An empty or null blob reads as null rather than as an empty list.
        /// </summary>
        [JsonProperty("FaqList")]
        [Ignore]
        public List<FaqList> FaqList
        {
            get
            {
                if (string.IsNullOrEmpty(FaqListBlob))
                {
                    return null;
                }
                return Mobile.Extensions.Deserialize<List<FaqList>>(FaqListBlob);
            }
            // Assigning null stores the text "null", which is not empty, so the empty check in the
            // getter does not catch it.
            set => FaqListBlob = JsonConvert.SerializeObject(value);
        }

        /// <summary>
        /// Same blob pattern as FaqList, reusing the question/answer item shape for library
        /// entries.
        /// </summary>
        [JsonProperty("LibraryList")]
        [Ignore]
        public List<FaqList> LibraryList
        {
            get
            {
                if (string.IsNullOrEmpty(LibraryListBlob))
                {
                    return null;
                }
                return Mobile.Extensions.Deserialize<List<FaqList>>(LibraryListBlob);
            }
            set => LibraryListBlob = JsonConvert.SerializeObject(value);
        }
    }

    public class AboutUs
    {
        public string Id { get; set; }
        public string Description { get; set; }

        public List<AboutUsList> AboutUsList { get; set; }

    }

    public class AgreementsPrivacy
    {
        public string Id { get; set; }
        public List<DocumentDetail> ItemDetail { get; set; }
    }

    /// <summary>
    /// Base type for HowItWorksCategory. ShowSortOrder is only carried as a number, and no ordering
    /// is applied in this code.
    /// </summary>
    public class Category
    {
        public string CategoryId { get; set; }
        public string SubTitle { get; set; }
        public string Description { get; set; }
        public string VideoImage { get; set; }
        public string VideoUrl { get; set; }
        public Roles RoleType { get; set; }
        public int ShowSortOrder { get; set; }
        public string IconImageUrl { get; set; }

    }

    public class ContactUs
    {
        public string Id { get; set; }
        public List<ContactUsItemDetail> ItemDetail { get; set; }
    }

    public class ContactUsItemDetail
    {
        public string Title { get; set; }
        public string Content { get; set; }
        public string Phone { get; set; }
    }

    /// <summary>
    /// Unlike the other item types here, this one carries an integer Id.
    /// </summary>
    public class DocumentDetail
    {
        public int Id { get; set; }
        public string Description { get; set; }
    }

    public class FaqList
    {
        public string Question { get; set; }
        public string Answer { get; set; }
    }

    public class HowItWorks
    {
        public List<Category> Categories { get; set; }
    }

    public class IndustryTrend
    {
        public string Id { get; set; }

        /// <summary>
        /// Maps the JSON key itemDetail onto this list. Newtonsoft matches keys case-insensitively
        /// when reading, so ItemDetail also fills it, while output always uses itemDetail.
        /// </summary>
        [JsonProperty("itemDetail")]
        public List<ItemDetails> IndustryTrendList { get; set; }
    }

    /// <summary>
    /// Aggregate parsed from StaticContent.InformationBlob. Any section missing from the JSON stays
    /// null.
    /// </summary>
    public class Information
    {
        public AboutUs AboutUs { get; set; }
        public AgreementsPrivacy AgreementsPrivacy { get; set; }
        public ContactUs ContactUs { get; set; }
        public InformationalVideos InformationalVideos { get; set; }
        public Pricing Pricing { get; set; }
        public IndustryTrend IndustryTrends { get; set; }
        public MoneyManagement MoneyManagement { get; set; }
    }

    public class InformationalVideos
    {
        public string Id { get; set; }
        public List<VideoDetail> VideoDetail { get; set; }
    }

    public class ItemDetail
    {
        public string Title { get; set; }
        public string Content { get; set; }
    }

    public class MoneyManagement
    {
        public string Id { get; set; }
        public List<MoneyManagementList> MoneyManagementList { get; set; }
    }

    public class PreListingResponse
    {
        public string Id { get; set; }
    }

    /// <summary>
    /// Role names held as plain strings, unlike the Roles-typed RoleType fields on Category and
    /// VideoDetail.
    /// </summary>
    public class PreRegistrationPage
    {
        public string[] Roles { get; set; }
    }

    public class Pricing
    {
        public string Id { get; set; }
        public List<ItemDetail> ItemDetail { get; set; }
    }

    public class VideoDetail
    {
        public string Title { get; set; }
        public string Icon { get; set; }
        public string Caption { get; set; }
        public string Description { get; set; }
        public string VideoImage { get; set; }
        public string VideoUrl { get; set; }
        public Roles RoleType { get; set; }
    }
}
