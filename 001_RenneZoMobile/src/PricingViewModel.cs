/*
 * Builds the grouped pricing list from StaticData.Pricing. AllExpandModelList keeps every group
 * with all its rows. ExpandModelList is the list that is shown, and it is derived from
 * AllExpandModelList by UpdateExpandList. Button sizing comes from the screen width.
 */
using RenneZo.Models;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Pricing ViewModel 
    /// </summary>
    public class PricingViewModel : BaseViewModel
    {
        public PricingViewModel()
        {
            ExpandModelList = new ObservableCollection<PricingGroupModel>();

            var pricingList = StaticData.Pricing.ItemDetail;

            AllExpandModelList = new ObservableCollection<PricingGroupModel>();

            foreach (var item in pricingList)
            {
                // Each group gets false as its second argument, the slot that UpdateExpandList
                // later fills from Expandable.
                PricingGroupModel pricingGroupModel = new PricingGroupModel(item.Title, false);
                // Content holds the rows joined by '|': "A|B|C" gives three rows, "A||B" gives an
                // empty middle row, and an empty string gives one empty row.
                foreach (var content in item.Content.Split('|').ToList())
                {
                    pricingGroupModel.Add(new PricingListModel() { Description = content });
                }

                AllExpandModelList.Add(pricingGroupModel);
            }

            // This call has to come after AllExpandModelList is filled, because the shown list is
            // derived from it.
            UpdateExpandList();
        }

        /// <summary>
        /// Copies each group with its title and Expandable flag. Rows are added only to expandable
        /// groups, so the other groups appear as bare headers. The copies share row objects with
        /// AllExpandModelList.
        /// </summary>
        public void UpdateExpandList()
        {
            var tempPropertyGroupModels = new ObservableCollection<PricingGroupModel>();

            foreach (var group in AllExpandModelList)
            {
                PricingGroupModel pricingGroupModel = new PricingGroupModel(group.Title, group.Expandable);
                if (group.Expandable)
                {
                    foreach (var content in group)
                    {
                        pricingGroupModel.Add(content);
                    }
                }

                tempPropertyGroupModels.Add(pricingGroupModel);
            }


            // Assigning a new collection through the setter raises one change notice for the whole
            // list.
            ExpandModelList = new ObservableCollection<PricingGroupModel>(tempPropertyGroupModels);
        }

        #region Properties

        private ObservableCollection<PricingGroupModel> _expandModelList;
        public ObservableCollection<PricingGroupModel> ExpandModelList
        {
            get { return _expandModelList; }
            set
            {
                _expandModelList = value;
                OnPropertyChanged("ExpandModelList");
            }
        }

        private ObservableCollection<PricingGroupModel> _allExpandModelList;
        public ObservableCollection<PricingGroupModel> AllExpandModelList
        {
            get { return _allExpandModelList; }
            set
            {
                _allExpandModelList = value;
                OnPropertyChanged("AllExpandModelList");
            }
        }


        public double ButtonSize
        {
            get
            {
                // Tablets get a fixed 160. On a phone 375 wide the size is 375 / 3 - 45 = 80.
                return Device.Idiom == TargetIdiom.Tablet ? 160 : ((ScreenSize.ScreenWidth) / 3) - 45;
            }
        }

        public double ButtonCornerRadius
        {
            get
            {
                // Half the size gives a round button: a size of 80 gives a radius of 40.
                return ButtonSize / 2;
            }
        }

        #endregion Properties
    }
}
