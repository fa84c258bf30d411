/*
 * Expandable group of pricing rows for a grouped list. The collection itself holds the
 * PricingListModel rows, while Title, Expandable, Collapsed and Rotation are bindable header
 * state. Setting Expandable also sets Collapsed to the opposite value and Rotation to 0 or 90, so
 * one assignment updates all three properties.
 */
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Naming INotifyPropertyChanged again maps that interface to the public PropertyChanged event
    /// declared below. Listeners that subscribe through the interface therefore get the events
    /// these setters raise.
    /// </summary>
    public class PricingGroupModel : ObservableCollection<PricingListModel>, INotifyPropertyChanged
    {
        private string _title;
        private bool _expanded;
        private bool _collapsed;
        private int _rotation;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The constructor goes through the Expandable setter, so a group built with the default
        /// false starts collapsed with Rotation 0.
        /// </summary>
        public PricingGroupModel(string title, bool expandable = false)
        {
            Title = title;
            Expandable = expandable;
        }

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Title"));
                }
            }
        }

        public bool Expandable
        {
            get
            {
                return _expanded;
            }
            set
            {
                _expanded = value;
                // as expanded is changed the collapsed value also should be chaned set the oposite value

                Collapsed = !_expanded;
                // This must come after the Collapsed assignment because it reads Collapsed.
                // Setting Expandable to true gives Collapsed false and Rotation 90, and setting it
                // to false gives Collapsed true and Rotation 0.
                Rotation = Collapsed ? 0 : 90;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Expandable"));
                }
            }
        }

        public bool Collapsed
        {
            get
            {
                return _collapsed;
            }
            set
            {
                _collapsed = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Collapsed"));
                }
            }
        }

        public int Rotation
        {
            get
            {
                return _rotation;
            }

            set
            {
                _rotation = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Rotation"));
                }
            }
        }
    }
}
