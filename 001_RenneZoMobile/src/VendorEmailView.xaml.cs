using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VendorEmailView : ContentView
    {
        public VendorEmailView()
        {
            InitializeComponent();
        }

        private void Handle_Focused(object sender, FocusEventArgs e)
        {
            if (Device.RuntimePlatform == "iOS")
            {
                // editorMsg must stay directly inside a StackLayout, or editorParent is null and the
                // next line throws.
                var editorParent = editorMsg.Parent as StackLayout;
                double editorBottom = editorParent.Y + editorMsg.Height;
                // Scrolls to half the editor's bottom edge.
                this.scrollView.ScrollToAsync(0, editorBottom / 2, true);
            }
        }
    }
}
