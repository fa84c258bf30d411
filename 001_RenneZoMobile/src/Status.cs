/*
 * Loads the logged-in user's cumulative GVP and PVP values for the current month from the
 * commission service. The request starts in the constructor and is not awaited. Both values are
 * bindable doubles that stay 0 until a non-null response arrives.
 */
using RenneZo.Mobile.AppResources;
using System;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class Status : BaseViewModel
    {
        #region --Constructor--
        public Status()
        {
            GetUserAggressionCommission();
        }
        #endregion

        #region --PrivateFields--
        /// <summary>
        /// Resolved from DependencyService once per instance, when the field is initialized.
        /// </summary>
        private IMLMUserAggregateCommission UserAggressionCommission = DependencyService.Get<IMLMUserAggregateCommission>();
        private double _pvpValue;
        private double _gvpValue;
        #endregion

        #region --PrivateMethod--
        private async void GetUserAggressionCommission()
        {
            try
            {
                // The year is formatted with four digits and the month with two, so March 2024 is
                // sent as "2024" and "03".
                UserAggregateCommissionRequest requestModel = new UserAggregateCommissionRequest();
                requestModel.userId = Settings.LoggedInUserId;
                requestModel.TransactionYear = DateTime.Now.Year.ToString("0000");
                requestModel.TransactionMonth = DateTime.Now.Month.ToString("00");
                var responseModel =await UserAggressionCommission.GetUserAggregateCommission(requestModel);
                // A null response leaves both values where they were, which is 0 on a fresh
                // instance.
                if(responseModel != null)
                {
                    GVPValue = responseModel.CumulativeGVP;
                    PVPvalue = responseModel.CumulativePVP;
                }
            }
            catch(Exception ex)
            {
                // Any exception from building or sending the request is logged through
                // LogException and then swallowed, so both values stay unchanged.
                ex.LogException();
            }
        }
        #endregion

        #region --PublicFields--
        public double GVPValue
        {
            get
            {
                return _gvpValue;
            }
            set
            {
                _gvpValue = value;
                OnPropertyChanged(nameof(GVPValue));
            }
        }
        public double PVPvalue
        {
            get
            {
                return _pvpValue;
            }
            set
            {
                _pvpValue = value;
                OnPropertyChanged(nameof(PVPvalue));
            }
        }
        #endregion
    }
}
