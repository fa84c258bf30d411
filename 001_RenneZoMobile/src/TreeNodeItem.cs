/*
 * A node in the genealogy tree, built on the generic TreeNode base, which supplies Depth and the
 * Children list that Genealogy fills. Two commands turn taps into events. Tapping the node flips
 * IsExpanded and then raises TreeNodeClicked with the node. The view button raises
 * ViewButtonClick. The other properties hold the agent text and the flags that decide which parts
 * a row shows, and each one raises PropertyChanged when set.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class TreeNodeItem : TreeNode<TreeNodeItem>
    {
        #region --Constructor--
        public TreeNodeItem()
        {
            // Both commands are built here, so every node, including the children created in
            // Genealogy, responds to taps.
            ToggleIsExpandedCommand = new Command(TapOnTreeView);
            ViewCommand = new Command(TapOnViewBtn);
            
        }
        #endregion

        #region --PrivateFields--
        private bool _isExpand;
        #endregion

        #region --PublicEvents--
        /// <summary>
        /// Raised with no argument, so a handler cannot tell which node fired it unless it captured
        /// that node itself.
        /// </summary>
        public event Action ViewButtonClick;
        /// <summary>
        /// Genealogy subscribes to this on child nodes to open the detail page for the tapped node.
        /// </summary>
        public event Action<TreeNodeItem> TreeNodeClicked;
        #endregion

        #region --PublicFields--
        /// <summary>
        /// A plain auto-property with no change notice. Genealogy sets it in the object
        /// initializer, and the detail page uses it to request that user's children.
        /// </summary>
        public string UserId { get; set; }
        
        public ICommand ToggleIsExpandedCommand { get; private set; }

        public ICommand ViewCommand { get; private set; }

        #endregion

        #region --PrivateMethods--
        /// <summary>
        /// IsExpanded is flipped before the event fires, so a handler already sees the new value.
        /// </summary>
        private void TapOnTreeView(object obj)
        {
            IsExpanded = !IsExpanded;
            TreeNodeClicked?.Invoke(this);
        }

        private void TapOnViewBtn(object obj)
        {
            ViewButtonClick?.Invoke();
        }
        #endregion

        #region -Publicfileds--
        /// <summary>
        /// 30 per level of Depth, so a node at depth 2 is indented by 60. This property raises no
        /// change notice of its own.
        /// </summary>
        public double IndentWidth
        {
            get => this.Depth * 30;
        }

        private bool _isVisblebtn;
        private bool _isVisibleLicence;
        private bool _isVisibleState;
        private string _agentName;
        private string _agentDescription;

        /// <summary>
        /// Genealogy turns this flag and the state and button flags on for the root only; child
        /// nodes leave them off.
        /// </summary>
        public bool IsVisibleLicence
        {
            get
            {
                return _isVisibleLicence;
            }
            set
            {
                _isVisibleLicence = value;
                OnPropertyChanged(nameof(IsVisibleLicence));
            }
        }

        public string LicenceNumber
        {
            get
            {
                return _licenceNumber;
            }
            set
            {
                _licenceNumber = value;
                OnPropertyChanged(nameof(LicenceNumber));
            }
        }

        private string _licenceNumber;

        public string State
        {
            get
            {
                return _state;
            }
            set
            {
                _state = value;
                OnPropertyChanged(nameof(State));
            }
        }

        private string _state;

        public bool IsVisibleState
        {
            get
            {
                return _isVisibleState;
            }
            set
            {
                _isVisibleState = value;
                OnPropertyChanged(nameof(IsVisibleState));
            }
        }

        public bool IsVisbleButton
        {
            get
            {
                return _isVisblebtn;
            }
            set
            {
                _isVisblebtn = value;
                OnPropertyChanged(nameof(IsVisbleButton));
            }
        }
        public bool IsExpanded
        {
            get
            {
                return _isExpand;
            }
            set
            {
                _isExpand = value;
                OnPropertyChanged(nameof(IsExpanded));
            }
        }

        public string AgentName
        {
            get
            {
                return _agentName;
            }
            set
            {
                _agentName = value;
                OnPropertyChanged(nameof(AgentName));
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
        #endregion

    }
}
