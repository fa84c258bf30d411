using System.Collections.Generic;

namespace RenneZo.Mobile
{
    /// <summary>
    /// An invitation to join, sent by mail and text.
    /// </summary>
    public class InviteOthers
    {
        public List<string> mailRecipients { get; set; }
        public List<string> textRecipients { get; set; }
        public string userId { get; set; }
        public string ownerId { get; set; }
        public string inviteDescription { get; set; }
        public string partitionKey { get; set; }
        public string activityById { get; set; }
        public string activityByRole { get; set; }
    }
}
