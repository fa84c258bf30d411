/*
 * JSON shape for an email's subject and description, mapped to lowercase keys.
 */
using Newtonsoft.Json;

namespace RenneZo.Mobile
{
    public class EmailTemplate
    {
        [JsonProperty("subject")]
        public string subject { get; set; }

        [JsonProperty("description")]
        public string description { get; set; }
    }
}
