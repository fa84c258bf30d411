using System.Windows.Input;

namespace RenneZo.Mobile
{
    /// <summary>
    /// One tab of the bottom tab bar: its title, its icon when idle and when selected, and what a
    /// tap runs (with CommandParameter).
    /// </summary>
    public class BottomTabModel
    {
        public string Title { get; set; }

        public string Image { get; set; }

        public string SelectedImage { get; set; }

        public ICommand TabCommand { get; set; }

        public string CommandParameter { get; set; }
    }
}
