/*
 * Holds one content document with its culture and doc type, keeping three nested sections as JSON
 * text columns for SQLite-net. Each section property reads by parsing its blob and writes by
 * serializing into it. A section returns null while its blob is null or empty.
 */
using Newtonsoft.Json;
using SQLite;

namespace RenneZo.Models
{
    public class StaticContent
    {
        public string Id { get; set; }
        public string CultureInfo { get; set; }
        public string Doctype { get; set; }

        /// <summary>
        /// Only this text is stored. A HowItWorks object read from the getter is a fresh parse of
        /// it, so changes to that object must be assigned back to persist.
        /// </summary>
        public string HowItWorksBlob { get; set; }

        [JsonProperty("HowItWorks")]
        [Ignore]
        public HowItWorks HowItWorks
        {
            get
            {
                if (string.IsNullOrEmpty(HowItWorksBlob))
                {
                    return null;
                }
                return Mobile.Extensions.Deserialize<HowItWorks>(HowItWorksBlob);
            }
            set => HowItWorksBlob = JsonConvert.SerializeObject(value);
        }

        /// <summary>
        /// Assigning null writes the text "null", which then passes the empty check in the getter.
        /// </summary>
        public string PreRegistrationPageBlob { get; set; }

        [JsonProperty("PreRegistrationPage")]
        [Ignore]
        public PreRegistrationPage PreRegistrationPage
        {
            get
            {
                if (string.IsNullOrEmpty(PreRegistrationPageBlob))
                {
                    return null;
                }
                return Mobile.Extensions.Deserialize<PreRegistrationPage>(PreRegistrationPageBlob);
            }
            set => PreRegistrationPageBlob = JsonConvert.SerializeObject(value);
        }

        public string InformationBlob { get; set; }

        [JsonProperty("Information")]
        [Ignore]
        public Information Information
        {
            get
            {
                if (string.IsNullOrEmpty(InformationBlob))
                {
                    return null;
                }
                return Mobile.Extensions.Deserialize<Information>(InformationBlob);
            }
            set => InformationBlob = JsonConvert.SerializeObject(value);
        }

        /// <summary>
        /// Kept as a plain string column rather than a blob.
        /// </summary>
        public string TermsAndConditions { get; set; }
    }
}
