/*
 * Ties a message to its conversation through UserConversationId and records the sender, recipient,
 * text and time.
 */
using System;

namespace RenneZo.Mobile
{
    /// <summary>
    /// One message of a conversation.
    /// </summary>
    public class UserMessage
    {
        public string Id { get; set; }
        public string UserConversationId { get; set; }
        public string FromUserId { get; set; }
        public string ToUserId { get; set; }
        public string Message { get; set; }
        public DateTime MessageDateTime { get; set; }
    }
}
