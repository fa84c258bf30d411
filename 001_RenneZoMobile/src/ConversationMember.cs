/*
 * Describes one conversation member: id, display name, profile picture URL, and a list of role
 * names.
 */
using System.Collections.Generic;

namespace RenneZo.Mobile
{
    public class ConversationMember
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string ProfilePicUrl { get; set; }
        public List<string> Roles { get; set; }
    }
}
