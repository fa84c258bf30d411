/*
 * Derives from the empty UserProfileResponse, so a saved profile can be returned as that type.
 * Each nested part is marked Ignore for SQLite and paired with a string Blob property. The Blob
 * getter serializes the part to JSON on every read, and the setter deserializes the text back into
 * the part. The Blob properties are JsonIgnore'd, so API JSON carries the nested objects
 * themselves and never their text forms.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using SQLite;

namespace RenneZo.Mobile
{
    /// <summary>
    /// A user profile. The signed-in user's profile is the one row of its SQLite table; the nested
    /// parts are kept as JSON text in their Blob columns.
    /// </summary>
    public class UserProfileRequest : UserProfileResponse
    {
        public string Id { get; set; }
        public string PartitionKey { get; set; }
        public string DocType { get; set; }
        public string DisplayName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string ProfilePicUrl { get; set; }
        public bool NewUser { get; set; }
        /// <summary>
        /// Nullable, so a profile can exist with no terms date.
        /// </summary>
        public DateTime? TermsSignedDate { get; set; }

        /// <summary>
        /// Upper-case role names (SELLER, BUYER, AGENT, ...).
        /// </summary>
        [Ignore]
        public List<string> Roles { get; set; }

        /// <summary>
        /// JsonIgnore keeps this text copy out of serialized profiles, where Roles travels as a
        /// real list.
        /// </summary>
        [JsonIgnore]
        public string RolesBlob
        {
            // A null Roles serializes to the text "null". That text is not empty, so reading it
            // back goes through Deserialize rather than the shortcut.
            get { return JsonConvert.SerializeObject(Roles); }
            // Null or empty text sets Roles to null without deserializing; the other Blob setters
            // below follow the same rule.
            set { Roles = string.IsNullOrEmpty(value) ? null : value.Deserialize<List<string>>(); }
        }

        /// <summary>
        /// Contact, Address and the detail parts below all use the same Ignore and Blob pairing as
        /// Roles.
        /// </summary>
        [Ignore]
        public Contact Contact { get; set; }

        [JsonIgnore]
        public string ContactBlob
        {
            get { return JsonConvert.SerializeObject(Contact); }
            set { Contact = string.IsNullOrEmpty(value) ? null : value.Deserialize<Contact>(); }
        }

        [Ignore]
        public Address Address { get; set; }

        [JsonIgnore]
        public string AddressBlob
        {
            get { return JsonConvert.SerializeObject(Address); }
            set { Address = string.IsNullOrEmpty(value) ? null : value.Deserialize<Address>(); }
        }

        [Ignore]
        public SellerDetails SellerDetails { get; set; }

        [JsonIgnore]
        public string SellerDetailsBlob
        {
            get { return JsonConvert.SerializeObject(SellerDetails); }
            set { SellerDetails = string.IsNullOrEmpty(value) ? null : value.Deserialize<SellerDetails>(); }
        }

        [Ignore]
        public AgentDetail AgentDetail { get; set; }

        [JsonIgnore]
        public string AgentDetailBlob
        {
            get { return JsonConvert.SerializeObject(AgentDetail); }
            set { AgentDetail = string.IsNullOrEmpty(value) ? null : value.Deserialize<AgentDetail>(); }
        }

        [Ignore]
        public VendorDetail VendorDetail { get; set; }

        [JsonIgnore]
        public string VendorDetailBlob
        {
            get { return JsonConvert.SerializeObject(VendorDetail); }
            set { VendorDetail = string.IsNullOrEmpty(value) ? null : value.Deserialize<VendorDetail>(); }
        }

        [Ignore]
        public MLMDetail MLMDetails { get; set; }

        [JsonIgnore]
        public string MLMDetailsBlob
        {
            get { return JsonConvert.SerializeObject(MLMDetails); }
            set { MLMDetails = string.IsNullOrEmpty(value) ? null : value.Deserialize<MLMDetail>(); }
        }
    }
}
