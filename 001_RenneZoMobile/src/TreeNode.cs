using System.Collections.ObjectModel;
using System.ComponentModel;

namespace RenneZo.Mobile
{
    /// <summary>
    /// A node of a tree that notifies changes. Depth is 0 for a root and one more per level.
    /// </summary>
    public class TreeNode<T> : INotifyPropertyChanged where T : TreeNode<T>
    {
        T _parent;

        public TreeNode()
        {
            Children = new ChildList((T)this);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ChildList Children { get; }

        public int Depth
        {
            get { return _parent == null ? 0 : _parent.Depth + 1; }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public class ChildList : ObservableCollection<T>
        {
            readonly T _owner;

            public ChildList(T owner)
            {
                _owner = owner;
            }

            /// <summary>
            /// Adds the node; with setParent it becomes a child of the owner and takes its depth
            /// from it.
            /// </summary>
            public void Add(T node, bool setParent)
            {
                if (setParent)
                {
                    node._parent = _owner;
                }
                Add(node);
            }
        }
    }
}
