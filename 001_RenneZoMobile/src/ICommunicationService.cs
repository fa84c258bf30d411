/*
 * Chat between users. Lists each user's conversations, reads the messages of one conversation or
 * between two users, and deletes a conversation for a user.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public interface ICommunicationService
    {
        Task<string> DeleteConversation(string userConversationId, string userId);
        Task<List<UserMessage>> GetMessagesbetweenUsers(string loggedinUserId, string communicateWithId);
        Task<List<UserConversation>> GetUserConversations(string userId);
        Task<List<UserMessage>> GetUserMessages(string userConversationId, string userId);
        /// <summary>
        /// Saves several messages in one call and returns a UserConversation.
        /// </summary>
        Task<UserConversation> SaveUserMessages(List<UserMessage> userMessages);
    }
}
