using System.Collections.Generic;

namespace RenneZo.Mobile
{
    /// <summary>
    /// One row of the conversation list, or one message of a chat (MessageType).
    /// </summary>
    public class MessageList
    {
        public string ConversationId { get; set; }
        public string CommunicateWithId { get; set; }
        public string Name { get; set; }
        public string Image { get; set; }
        public string UserRole { get; set; }
        public string Message { get; set; }
        public string Date { get; set; }
        public List<ConversationMember> Members { get; set; }
        public MessageType MessageType { get; set; }
    }
}
