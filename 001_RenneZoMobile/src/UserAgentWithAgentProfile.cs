using System.Collections.Generic;

namespace RenneZo.Mobile
{
    /// <summary>
    /// A tag-an-agent list: the agents near a property and which are selected or assigned.
    /// </summary>
    public class UserAgentWithAgentProfile
    {
        public string Id { get; set; }
        public List<AgentProfile> AgentProfiles { get; set; }

        public class AgentProfile
        {
            public UserProfileRequest UserProfileDTO { get; set; }
            public bool IsSelected { get; set; }
            public bool IsAssigned { get; set; }
        }
    }
}
