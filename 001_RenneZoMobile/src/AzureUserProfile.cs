using System.Collections.Generic;

namespace RenneZo.Mobile
{
    /// <summary>
    /// A user profile document of the search index.
    /// </summary>
    public class AzureUserProfile
    {
        public string Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string EmailId { get; set; }
        public string ProfilePicUrl { get; set; }
        public List<string> Roles { get; set; }
        public string SearchResult { get; set; }
    }
}
