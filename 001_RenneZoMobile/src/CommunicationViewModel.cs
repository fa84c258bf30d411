/*
 * Lists the user's conversations. FillMessageSource fetches them through ICommunicationService
 * into FilterList, and SearchData copies the rows whose member name matches SearchText into
 * MessageSource, the bound list, setting IsVisibleEmptyView when the result is empty. Changing
 * SearchText refilters the last load without a new request, and a delete removes the row from both
 * lists once the server confirms. The start button opens a chat page with no recipient.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// The user's conversations, newest first, filtered by the search text.
    /// </summary>
    public class CommunicationViewModel : BaseViewModel
    {
        private string _pageTitle;
        private string _searchText;
        private bool _isVisibleEmptyView;
        private ObservableCollection<MessageList> _messageSource;

        /// <summary>
        /// Every conversation of the last load; the search filters from it.
        /// </summary>
        private ObservableCollection<MessageList> FilterList { get; set; }

        public ICommand StartCommunicationCommand { get; private set; }

        ICommunicationService CommunicationService => DependencyService.Get<ICommunicationService>();

        public CommunicationViewModel()
        {
            PageTitle = LocalizationResources.communication;
            MessageSource = new ObservableCollection<MessageList>();
            // Both names point at the same empty collection until the first load, so a search
            // before loading just yields an empty list.
            FilterList = MessageSource;
            StartCommunicationCommand = new Command(TapOnStartCommunication);
        }

        /// <summary>
        /// A new conversation starts on the chat page with an empty "To:".
        /// </summary>
        private void TapOnStartCommunication(object obj)
        {
            // PushAsync is not awaited; passing null makes the chat page start without a member.
            Application.Current.MainPage.Navigation.PushAsync(new CommunicationChatViewPage(null));
        }

        /// <summary>
        /// Loads the conversations; each row shows the other member and the last message.
        /// </summary>
        public async void FillMessageSource()
        {
            try
            {
                var userId = Settings.LoggedInUserId;
                var conversations = await CommunicationService.GetUserConversations(userId);
                var list = new ObservableCollection<MessageList>();
                if (conversations != null)
                {
                    // Sorted by LastMessageDateTime descending, so the most recent conversation is
                    // the first row.
                    foreach (var conv in conversations.OrderByDescending(x => x.LastMessageDateTime))
                    {
                        // The other member is the first whose Id differs from the user's. A
                        // conversation with no such member yields a row with a null name and id,
                        // which SearchData never matches while text is entered.
                        var member = conv.Members?.FirstOrDefault(x => x.Id != userId);
                        // string.IsNullOrEmpty(member?.ProfilePicUrl) is also true for a missing
                        // member, so member is not dereferenced there. A null Roles or a zero
                        // count gives an empty UserRole, because the lifted comparison null > 0 is
                        // false.
                        list.Add(new MessageList
                        {
                            ConversationId = conv.Id,
                            CommunicateWithId = member?.Id,
                            Name = member?.Name,
                            Image = string.IsNullOrEmpty(member?.ProfilePicUrl) ? "no_profile_gray.png" : member.ProfilePicUrl,
                            UserRole = member?.Roles?.Count > 0 ? string.Join(",", member.Roles) : string.Empty,
                            Message = conv.LastMessage,
                            Date = conv.LastMessageDateTime.ToLocalTime().ToString("MM/dd/yy"),
                            Members = conv.Members
                        });
                    }
                }
                // Reapplies the current search text, so a reload keeps the filter the user had
                // typed.
                FilterList = list;
                SearchData();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Deletes the conversation for this user; the row goes only when the server confirms.
        /// </summary>
        public async Task DeleteConversationItems(MessageList messageList)
        {
            if (messageList == null || !Utility.IsInternetAvailable())
            {
                return;
            }
            // A null result counts as failure and leaves both lists untouched.
            var result = await CommunicationService.DeleteConversation(messageList.ConversationId, Settings.LoggedInUserId);
            if (result != null)
            {
                // Both lists are edited because after any SearchData they are separate
                // collections; removing the row only from MessageSource would bring it back on the
                // next search.
                FilterList.Remove(messageList);
                MessageSource.Remove(messageList);
                IsVisibleEmptyView = MessageSource.Count == 0;
            }
            else
            {
                await DisplayAlert(LocalizationResources.FailureMessageDesc);
            }
        }

        /// <summary>
        /// Case-insensitive match on the member's name; empty text shows every conversation.
        /// </summary>
        private void SearchData()
        {
            if (string.IsNullOrEmpty(SearchText))
            {
                MessageSource = new ObservableCollection<MessageList>(FilterList);
            }
            else
            {
                // Both sides are lower-cased, so 'ab' matches a name 'Abc' or 'xAB'.
                MessageSource = new ObservableCollection<MessageList>(FilterList.Where(x => x.Name != null && x.Name.ToLower().Contains(SearchText.ToLower())));
            }
            // Recomputed after every filter, so the empty view also shows when a search matches
            // nothing.
            IsVisibleEmptyView = MessageSource.Count == 0;
        }

        public string PageTitle
        {
            get { return _pageTitle; }
            set { SetProperty(ref _pageTitle, value); }
        }

        /// <summary>
        /// Same sizing rule as the chat page: 160 on tablets, otherwise a third of the screen width
        /// less 45.
        /// </summary>
        public double ButtonSize => (Device.Idiom == TargetIdiom.Tablet) ? 160 : ((ScreenSize.ScreenWidth / 3) - 45);
        public double ButtonCornerRadius => ButtonSize / 2;

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                _searchText = value;
                OnPropertyChanged(nameof(SearchText));
                SearchData();
            }
        }

        public ObservableCollection<MessageList> MessageSource
        {
            get { return _messageSource; }
            set
            {
                _messageSource = value;
                OnPropertyChanged(nameof(MessageSource));
            }
        }

        public bool IsVisibleEmptyView
        {
            get { return _isVisibleEmptyView; }
            set
            {
                _isVisibleEmptyView = value;
                OnPropertyChanged(nameof(IsVisibleEmptyView));
            }
        }
    }
}
