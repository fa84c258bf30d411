/*
 * Backs one chat screen. Given a MessageList, the constructor copies the other member's name,
 * picture, role and ids, then loads the thread through ICommunicationService; given none, the page
 * starts without a recipient, and typing into SearchText queries the Azure Search user profile
 * index. FillChatMessages replaces ChatMessages wholesale and TapOnSendBtn appends to it, and both
 * raise RefreshView. ToUserId and ConversationId are the shared state: loading takes the
 * between-users call when ToUserId is set, and a successful send may replace ConversationId with
 * the id the server returns. Search replies land in AzureUserProfiles and are announced through
 * UpdateAzureList.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Microsoft.Azure.Search;
using Microsoft.Azure.Search.Models;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// The messages between the logged-in user and one other member. Without a given member the
    /// recipient is searched for in the user profile index.
    /// </summary>
    public class CommunicationChatViewModel : BaseViewModel
    {
        #region Variables
        private string _pageTitle;
        private string _image;
        private string _name;
        private string _userRole;
        private string _toUserName;
        private string _toRole;
        private string _searchText;
        private string _newMessage;
        private ObservableCollection<MessageList> _chatMessages;
        private ObservableCollection<AzureUserProfile> _azureUserProfiles;
        #endregion

        /// <summary>
        /// Raised with true once messages were loaded or added, so the page scrolls to the end.
        /// </summary>
        public event Action<bool> RefreshView;

        /// <summary>
        /// Raised with the search text once the profile search results are in.
        /// </summary>
        public event Action<string> UpdateAzureList;

        public ICommand SendCommand { get; private set; }

        /// <summary>
        /// Resolved from DependencyService on every access rather than held in a field, so each
        /// call gets whatever implementation is registered at that moment.
        /// </summary>
        ICommunicationService CommunicationService => DependencyService.Get<ICommunicationService>();

        public CommunicationChatViewModel(MessageList messageList)
        {
            PageTitle = LocalizationResources.communication;
            ChatMessages = new ObservableCollection<MessageList>();
            AzureUserProfiles = new ObservableCollection<AzureUserProfile>();
            SendCommand = new Command(TapOnSendBtn);
            if (messageList != null)
            {
                Name = messageList.Name;
                ToUserName = messageList.Name;
                // A null or empty picture falls back to the bundled grey no-profile image.
                Image = string.IsNullOrEmpty(messageList.Image) ? "no_profile_gray.png" : messageList.Image;
                UserRole = messageList.UserRole;
                ToRole = messageList.UserRole;
                // Setting ToUserId before FillChatMessages makes the load take the between-users
                // branch, which also refreshes ConversationId from the result.
                ToUserId = messageList.CommunicateWithId;
                ConversationId = messageList.ConversationId;
                // Not awaited: FillChatMessages is async void, so the constructor returns before
                // the messages arrive, and any exception is caught and logged inside it.
                FillChatMessages();
            }
        }

        /// <summary>
        /// With a recipient, loads the messages between the two users; otherwise the messages of
        /// the conversation. Oldest first; the user's own messages are outgoing.
        /// </summary>
        public async void FillChatMessages()
        {
            try
            {
                var userId = Settings.LoggedInUserId;
                List<UserMessage> messages = null;
                // ToUserId wins over ConversationId; with neither set, messages stays null and the
                // page still gets an empty list and a RefreshView.
                if (!string.IsNullOrEmpty(ToUserId))
                {
                    messages = await CommunicationService.GetMessagesbetweenUsers(userId, ToUserId);
                    // A thread with no messages yet leaves ConversationId null, so the first send
                    // goes out without a conversation id and the id the server returns is kept
                    // afterwards.
                    ConversationId = messages?.FirstOrDefault()?.UserConversationId;
                }
                else if (!string.IsNullOrEmpty(ConversationId))
                {
                    messages = await CommunicationService.GetUserMessages(ConversationId, userId);
                }
                var list = new ObservableCollection<MessageList>();
                if (messages != null)
                {
                    // Sorted ascending by MessageDateTime, so the newest message is last, at the
                    // end the page scrolls to.
                    foreach (var message in messages.OrderBy(x => x.MessageDateTime))
                    {
                        list.Add(ToMessageList(message, userId));
                    }
                }
                // A new collection is assigned rather than cleared and refilled, so the list
                // control is rebound once instead of receiving one change per message.
                ChatMessages = list;
                RefreshView?.Invoke(true);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Empty text sends nothing. The message is appended once the server has saved it.
        /// </summary>
        async void TapOnSendBtn(object obj)
        {
            // Whitespace-only text counts as empty, and nothing happens, with no alert.
            if (string.IsNullOrWhiteSpace(NewMessage))
            {
                return;
            }
            // Reached when the page was opened without a member and no recipient has been chosen
            // yet.
            if (string.IsNullOrEmpty(ToUserId))
            {
                await DisplayAlert(LocalizationResources.emailRecipientAlert);
                return;
            }
            // With no connection the send is dropped silently, and the typed text stays in
            // NewMessage.
            if (!Utility.IsInternetAvailable())
            {
                return;
            }
            // The text is trimmed and the time is stamped in UTC here; ToMessageList converts it
            // to local time for display, as it does for loaded messages.
            var userMessage = new UserMessage
            {
                UserConversationId = ConversationId,
                FromUserId = Settings.LoggedInUserId,
                ToUserId = ToUserId,
                Message = NewMessage.Trim(),
                MessageDateTime = DateTime.UtcNow
            };
            // The message is wrapped in a one-element list. A null reply means the save failed,
            // and the text stays in the box.
            var conversation = await CommunicationService.SaveUserMessages(new List<UserMessage> { userMessage });
            if (conversation == null)
            {
                await DisplayAlert(LocalizationResources.FailureMessageDesc);
                return;
            }
            // An empty id in the reply keeps the current ConversationId.
            if (!string.IsNullOrEmpty(conversation.Id))
            {
                ConversationId = conversation.Id;
            }
            // The local copy built from the message just sent is what gets shown, with no reload
            // from the server; its FromUserId is the user, so it renders as outgoing.
            ChatMessages.Add(ToMessageList(userMessage, Settings.LoggedInUserId));
            NewMessage = string.Empty;
            RefreshView?.Invoke(true);
        }

        /// <summary>
        /// Marks a message Outgoing when FromUserId equals userId and Incoming otherwise; the date
        /// becomes local time as two-digit month/day/year plus 12-hour time with an AM/PM
        /// designator.
        /// </summary>
        private MessageList ToMessageList(UserMessage message, string userId)
        {
            return new MessageList
            {
                ConversationId = message.UserConversationId,
                Message = message.Message,
                Date = message.MessageDateTime.ToLocalTime().ToString("MM/dd/yy h:mm tt"),
                MessageType = message.FromUserId == userId ? MessageType.Outgoing : MessageType.Incoming
            };
        }

        /// <summary>
        /// Searches the user profiles by name or e-mail prefix, leaving out the user's own.
        /// </summary>
        private async void SearchUserProfiles(string text)
        {
            try
            {
                var profiles = new ObservableCollection<AzureUserProfile>();
                // Blank text skips the query but still publishes an empty list, so clearing the
                // box empties the results.
                if (!string.IsNullOrWhiteSpace(text))
                {
                    var indexClient = new SearchIndexClient(Configuration.SearchServiceName, Configuration.UserProfileIndex, new SearchCredentials(Configuration.QueryApiKey));
                    // Full Lucene syntax with every term required. The filter removes the user's
                    // own profile, and single quotes in the id are doubled so it stays one OData
                    // string literal.
                    var parameters = new SearchParameters
                    {
                        QueryType = QueryType.Full,
                        SearchMode = SearchMode.All,
                        Filter = "id ne '" + Settings.LoggedInUserId?.Replace("'", "''") + "'"
                    };
                    // A trailing * turns the last term into a prefix: typing 'john sm' sends 'john
                    // sm*', so a profile must contain the term john and some term starting with
                    // sm.
                    var results = await indexClient.Documents.SearchAsync<AzureUserProfile>(text.Trim() + "*", parameters);
                    // Highest score first.
                    foreach (var result in results.Results.OrderByDescending(x => x.Score))
                    {
                        var profile = result.Document;
                        // Trim removes the space left when a name part is empty: first name 'A'
                        // with no last name gives 'A'. The e-mail, when present, is appended in
                        // parentheses.
                        var name = $"{profile.FirstName} {profile.LastName}".Trim();
                        profile.SearchResult = string.IsNullOrEmpty(profile.EmailId) ? name : $"{name} ({profile.EmailId})";
                        profiles.Add(profile);
                    }
                }
                // A reply to an older text is dropped.
                if (text == SearchText)
                {
                    AzureUserProfiles = profiles;
                    UpdateAzureList?.Invoke(text);
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a search call that throws, is only logged, and
                // AzureUserProfiles keeps its previous results.
                ex.LogException();
            }
        }

        #region Properties
        public string PageTitle
        {
            get { return _pageTitle; }
            set { SetProperty(ref _pageTitle, value); }
        }

        /// <summary>
        /// Tablets get a fixed 160; other devices get a third of the screen width minus 45. For
        /// example, width 375 gives 125 - 45 = 80, and a ButtonCornerRadius of 40 makes the button
        /// round.
        /// </summary>
        public double ButtonSize => (Device.Idiom == TargetIdiom.Tablet) ? 160 : ((ScreenSize.ScreenWidth / 3) - 45);
        public double ButtonCornerRadius => ButtonSize / 2;

        /// <summary>
        /// Plain auto-properties: setting them raises no PropertyChanged.
        /// </summary>
        public string ConversationId { get; set; }
        public string ToUserId { get; set; }
        public string ToProfileUrl { get; set; }
        public List<string> ToRoles { get; set; }

        public string Image
        {
            get { return _image; }
            set
            {
                _image = value;
                OnPropertyChanged(nameof(Image));
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        public string UserRole
        {
            get { return _userRole; }
            set
            {
                _userRole = value;
                OnPropertyChanged(nameof(UserRole));
            }
        }

        public string ToUserName
        {
            get { return _toUserName; }
            set
            {
                _toUserName = value;
                OnPropertyChanged(nameof(ToUserName));
            }
        }

        public string ToRole
        {
            get { return _toRole; }
            set
            {
                _toRole = value;
                OnPropertyChanged(nameof(ToRole));
            }
        }

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                // The field is set before the search starts, so SearchUserProfiles can compare its
                // text with the latest value when the reply comes in; each change starts one
                // search.
                _searchText = value;
                OnPropertyChanged(nameof(SearchText));
                SearchUserProfiles(value);
            }
        }

        public string NewMessage
        {
            get { return _newMessage; }
            set
            {
                _newMessage = value;
                OnPropertyChanged(nameof(NewMessage));
            }
        }

        public ObservableCollection<MessageList> ChatMessages
        {
            get { return _chatMessages; }
            set
            {
                _chatMessages = value;
                OnPropertyChanged(nameof(ChatMessages));
            }
        }

        public ObservableCollection<AzureUserProfile> AzureUserProfiles
        {
            get { return _azureUserProfiles; }
            set
            {
                _azureUserProfiles = value;
                OnPropertyChanged(nameof(AzureUserProfiles));
            }
        }
        #endregion
    }
}
