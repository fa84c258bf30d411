/*
 * A bindable row for the genealogy detail screen. It holds an agent's name, description and user
 * id, plus whether an arrow is shown beside the row. Every setter raises PropertyChanged, so rows
 * can be edited after they are bound.
 */
namespace RenneZo.Mobile
{
    public class GenealogyData:BaseViewModel
    {
        #region --Private Filed--
        private string _agentname;
        private string _agentDescription;
        private string _userId;
        private bool _isVisibleArrow;
        #endregion
        #region --PublicFields--
        public string Agentname
        {
            get
            {
                return _agentname;
            }
            set
            {
                _agentname = value;
                OnPropertyChanged(nameof(Agentname));
            }
        }
        public string AgentDescription
        {
            get
            {
                return _agentDescription;
            }
            set
            {
                _agentDescription = value;
                OnPropertyChanged(nameof(AgentDescription));
            }
        }
        public string UserId
        {
            get
            {
                return _userId;
            }
            set
            {
                _userId = value;
                OnPropertyChanged(nameof(UserId));
            }
        }

        /// <summary>
        /// The detail view model sets this to false for the leading logged-in-user entry. It sets
        /// it to true for the entry added after a successful load.
        /// </summary>
        public bool IsVisibleArrow
        {
            get
            {
                return _isVisibleArrow;
            }
            set
            {
                _isVisibleArrow = value;
                OnPropertyChanged(nameof(IsVisibleArrow));
            }
        }
        #endregion
    }
}
