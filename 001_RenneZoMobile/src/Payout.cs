/*
 * Shows payout and commission figures for one month at a time and lets the user step between
 * months. CurrentMonth holds the shown month; each previous or next tap moves it, relabels Month,
 * starts a new fetch and resets the arrow visibility and images. Months are compared as
 * Year*12+Month. The lower bound is the MLM payment date in the stored user details, and the upper
 * bound is today's month. A fetch writes six formatted money strings, or zeros when the service
 * returns null.
 */
using System;
using System.Windows.Input;
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class Payout : BaseViewModel
    {
        #region --Constructor--
        public Payout()
        {
            // Starts on today's month. Only the month and the year matter, because every
            // comparison ignores the day.
            CurrentMonth = DateTime.Now;
            // The "MMMM" pattern gives the full month name in the current culture, for example
            // "March", without the year.
            Month = CurrentMonth.ToString("MMMM");
            PreviousCommand = new Command(TapOnPreviousBtn);
            NextCommand = new Command(TapOnNextBtn);
            // Not awaited, so the figures fill in when the response arrives. Paging again starts
            // another request, and a request writes the figures only if its month is still shown.
            GetPayoutData();
            // These defaults assume both arrows are usable; the checks below switch them off where
            // needed.
            PrevImage = "ic_previous_mlm.png";
            IsVisiblePrevious = true;
            IsVisibleNext = true;
            NextImage = "ic_next_mlm_red.png";
            if(Settings.LoggedInUserDetails!=null && Settings.LoggedInUserDetails.MLMDetails!=null)
            {
                var joinedDate = Settings.LoggedInUserDetails.MLMDetails.PaymentDate;
                // The "Y" pattern is the culture's year-month form, so a March 2024 date gives
                // "(JOINED MARCH 2024)". EarnerJoined and CommissionsJoined get the same text.
                EarnerJoined = String.Format("(JOINED {0})", joinedDate.ToString("Y").ToUpper());
                CommissionsJoined = String.Format("(JOINED {0})", joinedDate.ToString("Y").ToUpper());
                // Already at or before the joined month (for example, the user joined this month),
                // so going back is disabled from the start.
                if (MonthIndex(CurrentMonth) <= MonthIndex(joinedDate))
                {
                    PrevImage = "ic_previous_mlm_disable.png";
                    IsVisiblePrevious = false;
                }
            }
            else
            {
                // With no MLM details there is no known joined month, so Previous starts disabled.
                PrevImage = "ic_previous_mlm_disable.png";
                IsVisiblePrevious = false;
            }
            // CurrentMonth was just set from DateTime.Now, so on a fresh instance this normally
            // hides Next and shows the plain next image.
            if(MonthIndex(CurrentMonth) >= MonthIndex(DateTime.Now))
            {
                IsVisibleNext = false;
                NextImage = "ic_next_mlm.png";
            }
            
        }
        #endregion

        #region --PrivatesField--
        /// <summary>
        /// The month being shown. GetPayoutData reads it both before and after its await to tell
        /// whether the user has paged to another month.
        /// </summary>
        private DateTime CurrentMonth;
        private string _totalEarned;
        private string _totalCommissions;
        private string _monthWiseEarned;
        private string _monthWiseCommission;
        private string _totalPaid;
        private string _totalPending;
        private string _month;
        private IMLMUserAggregateCommission UserAggregateCommission = DependencyService.Get<IMLMUserAggregateCommission>();
        private string _earnerJoined;
        private string _commissionsJoined;
        private bool _isVisibleNext;
        private bool _isVisiblePrevious;
        private string _nextImage;
        private string _prevImage;
        #endregion

        #region --PublicFields--
        public ICommand PreviousCommand { get; private set; }
        public ICommand NextCommand { get; private set; }
        #endregion

        #region --PrivateMethod--
        /// <summary>
        /// Turns a date into a month count so that months compare across years. March 2024 becomes
        /// 2024*12+3 = 24291, and December 2024 (24300) sits just below January 2025 (24301).
        /// </summary>
        private static int MonthIndex(DateTime date)
        {
            return date.Year * 12 + date.Month;
        }

        /// <summary>
        /// Advances only while the shown month is before today's month. For example, on any day in
        /// December 2024, showing November moves to December, and the second check then hides Next.
        /// </summary>
        private void TapOnNextBtn(object obj)
        {
            if (MonthIndex(CurrentMonth) < MonthIndex(DateTime.Now))
            {
                CurrentMonth = CurrentMonth.AddMonths(1);
                Month = CurrentMonth.ToString("MMMM");
                GetPayoutData();
                IsVisibleNext = true;
                IsVisiblePrevious = true;
                PrevImage = "ic_previous_mlm.png";
                NextImage = "ic_next_mlm_red.png";
            }
            // This runs even when no move happened, so a tap while showing the current month just
            // keeps Next hidden.
            if(MonthIndex(CurrentMonth) >= MonthIndex(DateTime.Now))
            {
                IsVisibleNext = false;
                NextImage = "ic_next_mlm.png";
            }
        }

        /// <summary>
        /// Checks the target month before moving. For example, a user who joined in March 2024 and
        /// is viewing April 2024 gets a target of March (24291), which is not below the joined
        /// month (24291), so the move happens. The final check then disables Previous, because
        /// March is not after March.
        /// </summary>
        private void TapOnPreviousBtn(object obj)
        {
            DateTime previousMonth = CurrentMonth.AddMonths(-1);
            if (Settings.LoggedInUserDetails!=null && Settings.LoggedInUserDetails.MLMDetails != null)
            {
                var joinedDate = Settings.LoggedInUserDetails.MLMDetails.PaymentDate;
                // The move would go before the joined month, so Previous is hidden and the month,
                // figures and images stay unchanged.
                if (MonthIndex(previousMonth) < MonthIndex(joinedDate))
                {
                    IsVisiblePrevious = false;
                    return;
                }
            }
            // Without MLM details nothing above stops the move; the constructor hides Previous in
            // that case.
            CurrentMonth = CurrentMonth.AddMonths(-1);
            Month = CurrentMonth.ToString("MMMM");
            GetPayoutData();
            // After a step back the shown month is normally before today's month, so Next is
            // enabled again with the red image.
            if(MonthIndex(CurrentMonth) < MonthIndex(DateTime.Now))
            {
                IsVisibleNext = true;
                NextImage = "ic_next_mlm_red.png";
            }

            if (Settings.LoggedInUserDetails != null && Settings.LoggedInUserDetails.MLMDetails != null)
            {
                var joinedDate = Settings.LoggedInUserDetails.MLMDetails.PaymentDate;
                if (MonthIndex(CurrentMonth) <= MonthIndex(joinedDate))
                {
                    IsVisiblePrevious = false;
                    PrevImage = "ic_previous_mlm_disable.png";
                }
            }
        }

        /// <summary>
        /// The month and year are sent as unpadded strings, for example "3" and "2024". The status
        /// request, by contrast, zero-pads the month.
        /// </summary>
        private async void GetPayoutData()
        {
            var requestedMonth = CurrentMonth;
            var result = await UserAggregateCommission.GetPayoutsToCyviRaByUserId(Settings.LoggedInUserId, CurrentMonth.Month.ToString(), CurrentMonth.Year.ToString());
            // requestedMonth was captured before the await. A mismatch means a later tap has
            // started a newer request for the month now shown.
            if (MonthIndex(requestedMonth) != MonthIndex(CurrentMonth))
                return;
            if (result != null)
            {
                // Each amount is prefixed with the localized money unit and formatted by
                // Utility.FormatPricewithDots.
                TotalEarned = LocalizationResources.moneyUnit + Utility.FormatPricewithDots(result.TotalEarned);
                TotalCommissions = LocalizationResources.moneyUnit + Utility.FormatPricewithDots(result.TotalCommission);
                MonthWiseEarned = LocalizationResources.moneyUnit + Utility.FormatPricewithDots(result.MonthWiseEarned);
                MonthWiseCommission = LocalizationResources.moneyUnit + Utility.FormatPricewithDots(result.MonthWiseCommission);
                TotalPending = LocalizationResources.moneyUnit + Utility.FormatPricewithDots(result.TotalPending);
                TotalPaid = LocalizationResources.moneyUnit + Utility.FormatPricewithDots(result.TotalPaid);
            }
            else
            {
                // A null result shows zeros instead of leaving the previous month's figures on
                // screen.
                TotalEarned = LocalizationResources.moneyUnit + "0";
                TotalCommissions = LocalizationResources.moneyUnit + "0";
                MonthWiseEarned = LocalizationResources.moneyUnit + "0";
                MonthWiseCommission = LocalizationResources.moneyUnit + "0";
                TotalPending = LocalizationResources.moneyUnit + "0";
                TotalPaid = LocalizationResources.moneyUnit + "0";
            }
        }
        #endregion

        #region --PublicField--
        /// <summary>
        /// Switches between the normal image and the "_disable" image in step with
        /// IsVisiblePrevious.
        /// </summary>
        public string PrevImage
        {
            get
            {
                return _prevImage;
            }
            set
            {
                _prevImage = value;
                OnPropertyChanged(nameof(PrevImage));
            }
        }
        /// <summary>
        /// For Next, the "_red" image goes with an enabled button and the plain image with a hidden
        /// one.
        /// </summary>
        public string NextImage
        {
            get
            {
                return _nextImage;
            }
            set
            {
                _nextImage = value;
                OnPropertyChanged(nameof(NextImage));
            }
        }
        public bool IsVisibleNext
        {
            get
            {
                return _isVisibleNext;
            }
            set
            {
                _isVisibleNext = value;
                OnPropertyChanged(nameof(IsVisibleNext));
            }
        }
        public bool IsVisiblePrevious
        {
            get
            {
                return _isVisiblePrevious;
            }
            set
            {
                _isVisiblePrevious = value;
                OnPropertyChanged(nameof(IsVisiblePrevious));
            }
        }
        public string TotalEarned
        {
            get
            {
                return _totalEarned;
            }
            set
            {
                _totalEarned = value;
                OnPropertyChanged(nameof(TotalEarned));
            }
        }

        public string TotalCommissions
        {
            get
            {
                return _totalCommissions;
            }
            set
            {
                _totalCommissions = value;
                OnPropertyChanged(nameof(TotalCommissions));
            }
        }

        public string MonthWiseEarned
        {
            get
            {
                return _monthWiseEarned;
            }
            set
            {
                _monthWiseEarned = value;
                OnPropertyChanged(nameof(MonthWiseEarned));
            }
        }

        public string MonthWiseCommission
        {
            get
            {
                return _monthWiseCommission;
            }
            set
            {
                _monthWiseCommission = value;
                OnPropertyChanged(nameof(MonthWiseCommission));
            }
        }

        public string TotalPaid
        {
            get
            {
                return _totalPaid;
            }
            set
            {
                _totalPaid = value;
                OnPropertyChanged(nameof(TotalPaid));
            }
        }

        public string TotalPending
        {
            get
            {
                return _totalPending;
            }
            set
            {
                _totalPending = value;
                OnPropertyChanged(nameof(TotalPending));
            }
        }

        public string Month
        {
            get
            {
                return _month;
            }
            set
            {
                _month = value;
                OnPropertyChanged(nameof(Month));
            }
        }

        public string EarnerJoined
        {
            get
            {
                return _earnerJoined;
            }
            set
            {
                _earnerJoined = value;
                OnPropertyChanged(nameof(EarnerJoined));
            }
        }
        public string CommissionsJoined
        {
            get
            {
                return _commissionsJoined;
            }
            set
            {
                _commissionsJoined = value;
                OnPropertyChanged(nameof(CommissionsJoined));
            }
        }
        #endregion
    }
}
