/*
 * Backs one testimonial entry for binding. It holds text, video details, a button image and title,
 * and a click command. Every settable property raises a notification with its own name after
 * storing its value, the command included. Button size and corner radius are computed from the
 * device idiom and screen width.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class TestimonialsModel : BaseViewModel
    {
        #region Fields

        private string _btnImage;
		private string _btnTitle;
		private string _title;
		private string _videoUrl;
		private string _videoImage;
		/// <summary>
		/// Description has its own field, separate from _detail, which backs SubTitle.
		/// </summary>
		private string _description;
		private string _detail;
		private string _name;
		private string _companyName;
		private ICommand _itemClickCommand;
		#endregion

		#region Property

		public string ButtonImage
		{
			get { return _btnImage; }
			set { _btnImage = value; OnPropertyChanged("ButtonImage"); }
		}

		public string Title
		{
			get { return _title; }
			set { _title = value; OnPropertyChanged("Title"); }
		}

		public string ButtonTitle
		{
			get { return _btnTitle; }
			set { _btnTitle = value; OnPropertyChanged("ButtonTitle"); }
		}

        public string Description
        {
            get { return _description; }
            set { _description = value; OnPropertyChanged("Description"); }
        }

        /// <summary>
        /// Backed by _detail, so the public name and the field name differ.
        /// </summary>
        public string SubTitle
        {
            get { return _detail; }
            set { _detail = value; OnPropertyChanged("SubTitle"); }
        }

        public string VideoUrl
        {
            get { return _videoUrl; }
            set { _videoUrl = value; OnPropertyChanged("VideoUrl"); }
        }

        public string VideoImage
        {
            get { return _videoImage; }
            set { _videoImage = value; OnPropertyChanged("VideoImage"); }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged("Name"); }
        }

        public string CompanyName
        {
            get { return _companyName; }
            set { _companyName = value; OnPropertyChanged("CompanyName"); }
        }

        public ICommand ItemClickCommand
        {
            get { return _itemClickCommand; }
            // Unlike SlideModel, replacing the command here raises a notification, so it can be
            // swapped after binding.
            set { _itemClickCommand = value; OnPropertyChanged("ItemClickCommand"); }
        }

        public double ButtonSize
        {
            get
            {
                // Tablets get 160; otherwise a width of 360 gives 360 / 3 - 30 = 90, which is 10
                // more than SlideModel's inset gives.
                return Device.Idiom == TargetIdiom.Tablet ? 160 : (ScreenSize.ScreenWidth / 3) - 30;
            }
        }

        public double ButtonCornerRadius
        {
            get
            {
                // Half of ButtonSize, e.g. 45 for a size of 90.
                return ButtonSize / 2;
            }
        }

        #endregion
    }
}
