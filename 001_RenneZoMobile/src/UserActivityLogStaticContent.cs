/*
 * Activity-log definition row stored in SQLite, with its Roles and Parameters lists kept as JSON
 * strings in RolesBlob and ParametersBlob. The blobs are marked JsonIgnore and the lists are
 * marked with SQLite's Ignore, so JSON exchange carries the lists while the database stores only
 * the blob columns. Each list getter returns null when its blob is empty.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using SQLite;

namespace RenneZo.Mobile
{
    public class UserActivityLogStaticContent
    {
        public string Id { get; set; }
        
        public string Category { get; set; }

        public string ChecklistItem { get; set; }

        public string Service { get; set; }

        public string ActivityName { get; set; }

        [JsonIgnore]
        public string RolesBlob { get; set; }

        [Ignore]
        public List<string> Roles
        {
            get
            {
                if (string.IsNullOrEmpty(RolesBlob))
                {
                    return null;
                }
                return RolesBlob.Deserialize<List<string>>();
            }
            // Assigning null stores the JSON text null, which is not empty, so the getter passes
            // it on to Deserialize instead of returning early.
            set { RolesBlob = JsonConvert.SerializeObject(value); }
        }

        [JsonIgnore]
        public string ParametersBlob { get; set; }

        [Ignore]
        public List<ParamField> Parameters
        {
            get
            {
                if (string.IsNullOrEmpty(ParametersBlob))
                {
                    return null;
                }
                return ParametersBlob.Deserialize<List<ParamField>>();
            }
            set { ParametersBlob = JsonConvert.SerializeObject(value); }
        }
    }

    public class ParamField
    {
        [JsonProperty("paramName")]
        public string ParamName { get; set; }

        [JsonProperty("fieldName")]
        public string FieldName { get; set; }
    }
}
