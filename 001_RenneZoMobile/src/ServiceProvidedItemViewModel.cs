/*
 * Builds the checklist of service names for a vendor's profile from locally stored data.
 * FillProfessionalServicesList merges three pipe-delimited fields of the stored static content
 * into one sorted, de-duplicated list of names. BindData wraps each name in an unselected
 * ListItemDetail, ticks those that match the vendor's saved services in the locally stored user
 * profile, and publishes the result as ServiceData. Both reads come from the local SQLClient
 * store, not from a network call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using RenneZo.Mobile.AppResources;

namespace RenneZo.Mobile
{
    public class ServiceProvidedItemViewModel : BaseViewModel
    {
        private string _pageTitle;
        private ObservableCollection<ListItemDetail> _serviceData;
        public ServiceProvidedItemViewModel()
        {
            PageTitle = LocalizationResources.serviceProvided;
            BindData();
        }

        /// <summary>
        /// Matching is by trimmed, lower-cased name, so a saved " plumbing" ticks the "Plumbing"
        /// entry. If anything throws, the exception is only logged and ServiceData keeps its
        /// previous value, which is null on first load.
        /// </summary>
        public void BindData()
        {
            try
            {
                var list = FillProfessionalServicesList();
                List<ListItemDetail> dataList = new List<ListItemDetail>();
                foreach (var item in list)
                {
                    dataList.Add(new ListItemDetail { ItemName = item, IsSelected = false });
                }

                var localData = SQLClient<UserProfileRequest>.Instance.Get();
                if (localData?.VendorDetail != null)
                {
                    var data = localData.VendorDetail;
                    if (data.Services != null && data.Services.Count > 0)
                    {
                        foreach (var services in data.Services)
                        {
                            // All is used for its side effect: the lambda assigns true and also
                            // yields true, so enumeration continues and every matching entry is
                            // selected.
                            dataList.Where(x => x.ItemName.Trim().ToLower().Equals(services.Trim().ToLower())).All(x => x.IsSelected = true);
                        }
                    }
                }
                ServiceData = new ObservableCollection<ListItemDetail>(dataList);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Example: Services "Plumbing|Roofing" and RealEstate "Roofing|Staging" give Plumbing,
        /// Roofing, Staging. A missing field or a missing content row adds nothing, so an empty
        /// store yields an empty list.
        /// </summary>
        public ObservableCollection<string> FillProfessionalServicesList()
        {
            var list = new List<string>();
            var data = SQLClient<HomeServiceStaticContent>.Instance.Get();

            var servicelist = data?.Services?.Split('|');
            if (servicelist != null)
            {
                foreach (var item in servicelist)
                {
                    list.Add(item);
                }
            }

            var reservlist = data?.RealEstate?.Split('|');
            if (reservlist != null)
            {
                foreach (var item in reservlist)
                {
                    list.Add(item);
                }
            }

            var finlist = data?.Financial?.Split('|');
            if (finlist != null)
            {
                foreach (var item in finlist)
                {
                    list.Add(item);
                }
            }

            // Distinct is case-sensitive and entries are not trimmed here, so "Roofing" and
            // "roofing " stay as separate items.
            return new ObservableCollection<string>(list.Distinct().OrderBy(x => x).ToList());
        }

        #region Public Properties

        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                _pageTitle = value;
                OnPropertyChanged(nameof(PageTitle));
            }
        }

        public ObservableCollection<ListItemDetail> ServiceData
        {
            get
            {
                return _serviceData;
            }
            set
            {
                _serviceData = value;
                OnPropertyChanged(nameof(ServiceData));
            }
        }





        #endregion
    }
}
