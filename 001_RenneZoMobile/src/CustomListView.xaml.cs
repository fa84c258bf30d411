using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class CustomListView : ListView
    {
        public CustomListView()
        {

            // On iOS a 1-unit footer stops the list from drawing separators for empty rows below
            // the last item.
            if (Device.RuntimePlatform == "iOS") //ios only
            {
                var footer = new ContentView
                {
                    HeightRequest = 1,
                };
                Footer = footer;
            }
        }
    }
}
