/*
 * Wraps the messaging endpoints of the web API. Each method shows a loading indicator, appends
 * query parameters to a configured base URL, awaits the shared GetAsync or PostAsync helper and
 * then hides the indicator. Exceptions never reach the caller: they are logged, the indicator is
 * hidden, and the method returns null, or for saving whatever conversation had already come back.
 * Conversation lists and saved conversations are also written to the local SQL cache through
 * SQLClient, and the methods share no other state.
 */
using Acr.UserDialogs;
using RenneZo.Mobile;
using Newtonsoft.Json;
using Syncfusion.SfSchedule.XForms;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FFImageLoading.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Communication web api services
    /// </summary>
    public class CommunicationService : BaseService, ICommunicationService
    {
        /// <summary>
        /// To delete the conversation
        /// </summary>
        /// <param name="userConversationId"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public async Task<string> DeleteConversation(string userConversationId, string userId)
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                // The identifiers are concatenated as raw text into the query string, with userId
                // before userConversationId, and the posted body is an empty string.
                var data = await PostAsync<string>(Configuration.DeleteConversationUrl + "?userId=" + userId + "&userConversationId=" + userConversationId, string.Empty);
                UserDialogs.Instance.HideLoading();
                // A null response and a caught exception both end at the trailing return null, so
                // callers see the same result for either.
                if (data != null)
                {
                    return data;
                }
            }
            catch (Exception ex)
            {
                // HideLoading is repeated here because the call after the await is skipped when
                // the request throws; without it the indicator would stay on screen.
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return null;
        }

        /// <summary>
        /// To get messages between logedin user and other user
        /// </summary>
        /// <param name="loggedinUserId">Logged in user id</param>
        /// <param name="communicateWithId">User Id</param>
        /// <returns></returns>
        public async Task<List<UserMessage>> GetMessagesbetweenUsers(string loggedinUserId, string communicateWithId)
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                // The server receives the first argument as loggedInUser and the second as
                // communicateWith, so swapping the arguments swaps these roles.
                var data = await GetAsync<List<UserMessage>>(Configuration.GetMessagesbetweenUsersUrl + "?loggedInUser=" + loggedinUserId + "&communicateWith=" + communicateWithId);
                UserDialogs.Instance.HideLoading();
                if (data != null)
                {
                    return data;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }

            return null;
        }
        /// <summary>
        /// To get user conversation
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public async Task<List<UserConversation>> GetUserConversations(string userId)
        {
           
            try
            {
                UserDialogs.Instance.ShowLoading();
                var data = await GetAsync<List<UserConversation>>(Configuration.GetUserConversationsUrl + "?userId=" + userId);
                UserDialogs.Instance.HideLoading();
                // The cached conversations are cleared before the null check. A null response
                // therefore leaves the local table empty rather than holding the previous list,
                // and a non-null response replaces it wholesale.
                SQLClient<UserConversation>.Instance.DeleteAll();
                if (data != null)
                {
                   
                    SQLClient<UserConversation>.Instance.InsertAll(data);
                    return data;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return null;
        }

        /// <summary>
        /// To get user messages from conversation
        /// </summary>
        /// <param name="userConversationId"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public async Task<List<UserMessage>> GetUserMessages(string userConversationId, string userId)
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                var data = await GetAsync<List<UserMessage>>(Configuration.GetUserMessagesUrl + "?userConversationId=" + userConversationId + "&userId=" + userId);
                UserDialogs.Instance.HideLoading();
                if (data != null)
                {
                    return data;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return null;
        }

        /// <summary>
        /// To post send messages to user
        /// </summary>
        /// <param name="userMessages"></param>
        /// <returns></returns>
        public async Task<UserConversation> SaveUserMessages(List<UserMessage> userMessages)
        {
            UserConversation conversationData=null;
            try
            {
                // The whole list is serialized to one JSON array and posted in a single request,
                // and the response is read as the conversation the messages belong to.
                var data = JsonConvert.SerializeObject(userMessages);
                UserDialogs.Instance.ShowLoading();
                conversationData = await PostAsync<UserConversation>(Configuration.SaveUserMessagesUrl ,data);
                // InsertOrReplace keeps one cached row per conversation, updating an existing
                // entry instead of adding a duplicate.
                if (conversationData!=null)
                    SQLClient<UserConversation>.Instance.InsertOrReplace(conversationData);

                UserDialogs.Instance.HideLoading();
                return conversationData;
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            // conversationData is declared outside the try. If the cache write throws after a
            // successful post, the caller still receives the server's conversation; the value is
            // null only when the post itself failed or returned nothing.
            return conversationData;
        }
    }
}
