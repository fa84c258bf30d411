/*
 * Stands in for the messaging backend with fixed results and no I/O. Every argument is ignored.
 * Deleting a conversation and fetching messages between two users resolve to null. Conversation
 * and message lists come back empty, and saving returns a new, empty conversation.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public class MockCommunicationService : BaseService, ICommunicationService
    {
        /// <summary>
        /// Callers must handle a null result here, unlike the methods that return lists.
        /// </summary>
        public async Task<string> DeleteConversation(string userConversationId, string userId)
        {
            return null;
        }

        public async Task<List<UserMessage>> GetMessagesbetweenUsers(string loggedinUserId, string communicateWithId)
        {
            return null;
        }

        public async Task<List<UserConversation>> GetUserConversations(string userId)
        {
            return new List<UserConversation>();
        }

        public async Task<List<UserMessage>> GetUserMessages(string userConversationId, string userId)
        {
            return new List<UserMessage>();
        }

        public async Task<UserConversation> SaveUserMessages(List<UserMessage> userMessages)
        {
            return new UserConversation();
        }
    }
}
