/*
 * User profile keyed in SQLite by oid and filled from JSON whose name fields use the keys
 * given_name and family_name. The role and email lists are stored as JSON text columns and
 * surfaced through [Ignore] list properties that parse on read and serialize on write.
 */
using Newtonsoft.Json;
using SQLite;
using System.Collections.Generic;

namespace RenneZo.Models
{
    public class UserProfile
    {
        [PrimaryKey]
        public string oid { get; set; }
        public string Name { get; set; }
        public string PostalCode { get; set; }
        public string Country { get; set; }
        public string State { get; set; }
        public string City { get; set; }
        public string StreetAddress { get; set; }
        public string Phone { get; set; }
        /// <summary>
        /// Single Roles value, separate from the roles string list below; nothing here keeps the
        /// two consistent.
        /// </summary>
        public Roles Role { get; set; }
        public bool NewUser { get; set; }

        public string ProfilePicUrl { get; set; }

        [JsonProperty(PropertyName = "given_name")]
        public string GivenName { get; set; }

        [JsonProperty(PropertyName = "family_name")]
        public string FamilyName { get; set; }

        /// <summary>
        /// Edits to a list returned by Roles change nothing here until the list is assigned back.
        /// </summary>
        public string RolesBlob { get; set; }

        /// <summary>
        /// Newtonsoft also writes RolesBlob, so serialized output carries both keys. On read, both
        /// setters run in key order, and whichever comes last sets the blob.
        /// </summary>
        [JsonProperty(PropertyName = "roles")]
        [Ignore]
        public List<string> Roles
        {
            get
            {
                if (string.IsNullOrEmpty(RolesBlob))
                {
                    return null;
                }
                return Mobile.Extensions.Deserialize<List<string>>(RolesBlob);
            }
            set => RolesBlob = JsonConvert.SerializeObject(value);
        }

        public string EmailsBlob { get; set; }

        /// <summary>
        /// Has no JsonProperty, so JSON uses the key Emails. An empty blob reads as null.
        /// </summary>
        [Ignore]
        public List<string> Emails
        {
            get
            {
                if (string.IsNullOrEmpty(EmailsBlob))
                {
                    return null;
                }
                return Mobile.Extensions.Deserialize<List<string>>(EmailsBlob);
            }
            set => EmailsBlob = JsonConvert.SerializeObject(value);
        }

    }
}
