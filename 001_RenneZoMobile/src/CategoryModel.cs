/*
 * Data and a tap command for one card, plus a size that makes its button a circle.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// One round button card of a video page, sized like TestimonialsModel.
    /// </summary>
    public class CategoryModel
    {
        public string ButtonImage { get; set; }
        public string ButtonTitle { get; set; }
        public string Title { get; set; }
        public string SubTitle { get; set; }
        public string Description { get; set; }
        public string VideoImage { get; set; }
        public string VideoUrl { get; set; }
        public ICommand ItemClickCommand { get; set; }

        /// <summary>
        /// Tablets use 160. On a 360-wide phone: 360 / 3 - 30 = 90, with corner radius 45.
        /// </summary>
        public double ButtonSize => Device.Idiom == TargetIdiom.Tablet ? 160 : (ScreenSize.ScreenWidth / 3) - 30;

        public double ButtonCornerRadius => ButtonSize / 2;
    }
}
