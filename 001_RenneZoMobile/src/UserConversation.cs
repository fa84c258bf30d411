using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using SQLite;

namespace RenneZo.Mobile
{
    /// <summary>
    /// A conversation and its last message. Cached in SQLite; Members is kept as JSON text in
    /// MembersBlob.
    /// </summary>
    public class UserConversation
    {
        [PrimaryKey]
        public string Id { get; set; }
        public string LastMessage { get; set; }
        public DateTime LastMessageDateTime { get; set; }

        [Ignore]
        public List<ConversationMember> Members { get; set; }

        [JsonIgnore]
        public string MembersBlob
        {
            get { return JsonConvert.SerializeObject(Members); }
            set { Members = string.IsNullOrEmpty(value) ? null : value.Deserialize<List<ConversationMember>>(); }
        }
    }
}
