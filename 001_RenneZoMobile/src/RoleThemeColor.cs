/*
 * Switches the app's shared color palette between fixed role themes. Each public method converts a
 * set of hex strings from ColorResources with Color.FromHex and writes them into
 * Application.Current.Resources under the same seven keys: two background gradient stops, the
 * navigation bar, three drawer colors and a button stroke. Because every method writes all seven
 * keys, switching themes leaves no colors behind from the previous one, and the last call wins.
 * The class holds no state of its own, and Application.Current must exist before any method is
 * called.
 */
using RenneZo.Mobile.AppResources;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public static class RoleThemeColor
    {
        /// <summary>
        /// Applies the user palette. Assigning through the resource indexer replaces the value if
        /// the key already exists and adds it otherwise. Only elements that look these keys up with
        /// DynamicResource repaint at once; a StaticResource lookup keeps whatever value it
        /// resolved when it loaded.
        /// </summary>
        public static void DefaultThemeColor()
        {
            // Color.FromHex accepts the usual forms: #RGB, #ARGB, #RRGGBB and #AARRGGBB.
            Application.Current.Resources["GradientStartBg"] = Color.FromHex(ColorResources.userGradientStart);
            Application.Current.Resources["GradientEndBg"] = Color.FromHex(ColorResources.userGradientEnd);
            Application.Current.Resources["NavigationBarBg"]=Color.FromHex(ColorResources.userNavigationBar);
            Application.Current.Resources["DrawerBg"] = Color.FromHex(ColorResources.userDrawerBg);
            Application.Current.Resources["DrawerGradientStart"] = Color.FromHex(ColorResources.userDrawerStart);
            Application.Current.Resources["DrawerGradientEnd"] = Color.FromHex(ColorResources.userDrawerEnd);
            Application.Current.Resources["ButtonStroke"] = Color.FromHex(ColorResources.userButtonStroke);
        }
        /// <summary>
        /// Uses two gradient colors for the page background, but gives the drawer one solid color.
        /// The drawer background and both drawer gradient stops all get greenNavigationBar, so the
        /// drawer shows no visible gradient. The button stroke reuses the light end of the page
        /// gradient instead of having its own entry.
        /// </summary>
        public static void DefaultGreenThemeColor()
        {
            Application.Current.Resources["GradientStartBg"] = Color.FromHex(ColorResources.greenGradientDark);
            Application.Current.Resources["GradientEndBg"] = Color.FromHex(ColorResources.greenGradientLight);
            Application.Current.Resources["NavigationBarBg"] = Color.FromHex(ColorResources.greenNavigationBar);
            // The three drawer keys get the same value, so DrawerGradientStart and
            // DrawerGradientEnd are equal here.
            Application.Current.Resources["DrawerBg"] = Color.FromHex(ColorResources.greenNavigationBar);
            Application.Current.Resources["DrawerGradientStart"] = Color.FromHex(ColorResources.greenNavigationBar);
            Application.Current.Resources["DrawerGradientEnd"] = Color.FromHex(ColorResources.greenNavigationBar);
            Application.Current.Resources["ButtonStroke"] = Color.FromHex(ColorResources.greenGradientLight);
        }
        /// <summary>
        /// Applies the seller palette. Each of the seven keys has its own seller entry in
        /// ColorResources, the same layout as the user, buyer, neighbor, vendor and agent methods.
        /// </summary>
        public static void SellerThemeColor()
        {
            Application.Current.Resources["GradientStartBg"] = Color.FromHex(ColorResources.sellerGradientStart);
            Application.Current.Resources["GradientEndBg"] = Color.FromHex(ColorResources.sellerGradientEnd);
            Application.Current.Resources["NavigationBarBg"]=Color.FromHex(ColorResources.sellerNavigationBar);
            Application.Current.Resources["DrawerBg"] = Color.FromHex(ColorResources.sellerDrawerBg);
            Application.Current.Resources["DrawerGradientStart"] = Color.FromHex(ColorResources.sellerDrawerStart);
            Application.Current.Resources["DrawerGradientEnd"] = Color.FromHex(ColorResources.sellerDrawerEnd);
            Application.Current.Resources["ButtonStroke"] = Color.FromHex(ColorResources.sellerButtonStroke);
        }
        /// <summary>
        /// Applies the buyer palette, using the same seven-key layout as the seller method.
        /// </summary>
        public static void BuyerThemeColor()
        {
            Application.Current.Resources["GradientStartBg"] = Color.FromHex(ColorResources.buyerGradientStart);
            Application.Current.Resources["GradientEndBg"] = Color.FromHex(ColorResources.buyerGradientEnd);
            Application.Current.Resources["NavigationBarBg"]=Color.FromHex(ColorResources.buyerNavigationBar);
            Application.Current.Resources["DrawerBg"] = Color.FromHex(ColorResources.buyerDrawerBg);
            Application.Current.Resources["DrawerGradientStart"] = Color.FromHex(ColorResources.buyerDrawerStart);
            Application.Current.Resources["DrawerGradientEnd"] = Color.FromHex(ColorResources.buyerDrawerEnd);
            Application.Current.Resources["ButtonStroke"] = Color.FromHex(ColorResources.buyerButtonStroke);
        }
        /// <summary>
        /// Applies the neighbor palette, using the same seven-key layout.
        /// </summary>
        public static void NeighborThemeColor()
        {
            Application.Current.Resources["GradientStartBg"] = Color.FromHex(ColorResources.neighborGradientStart);
            Application.Current.Resources["GradientEndBg"] = Color.FromHex(ColorResources.neighborGradientEnd);
            Application.Current.Resources["NavigationBarBg"]=Color.FromHex(ColorResources.neighborNavigationBar);
            Application.Current.Resources["DrawerBg"] = Color.FromHex(ColorResources.neighborDrawerBg);
            Application.Current.Resources["DrawerGradientStart"] = Color.FromHex(ColorResources.neighborDrawerStart);
            Application.Current.Resources["DrawerGradientEnd"] = Color.FromHex(ColorResources.neighborDrawerEnd);
            Application.Current.Resources["ButtonStroke"] = Color.FromHex(ColorResources.neighborButtonStroke);
        }
        /// <summary>
        /// Applies the vendor palette, using the same seven-key layout.
        /// </summary>
        public static void VendorThemeColor()
        {
            Application.Current.Resources["GradientStartBg"] = Color.FromHex(ColorResources.vendorGradientStart);
            Application.Current.Resources["GradientEndBg"] = Color.FromHex(ColorResources.vendorGradientEnd);
            Application.Current.Resources["NavigationBarBg"]=Color.FromHex(ColorResources.vendorNavigationBar);
            Application.Current.Resources["DrawerBg"] = Color.FromHex(ColorResources.vendorDrawerBg);
            Application.Current.Resources["DrawerGradientStart"] = Color.FromHex(ColorResources.vendorDrawerStart);
            Application.Current.Resources["DrawerGradientEnd"] = Color.FromHex(ColorResources.vendorDrawerEnd);
            Application.Current.Resources["ButtonStroke"] = Color.FromHex(ColorResources.vendorButtonStroke);
        }
        /// <summary>
        /// Applies the agent palette, using the same seven-key layout.
        /// </summary>
        public static void AgentThemeColor()
        {
            Application.Current.Resources["GradientStartBg"] = Color.FromHex(ColorResources.agentGradientStart);
            Application.Current.Resources["GradientEndBg"] = Color.FromHex(ColorResources.agentGradientEnd);
            Application.Current.Resources["NavigationBarBg"]=Color.FromHex(ColorResources.agentNavigationBar);
            Application.Current.Resources["DrawerBg"] = Color.FromHex(ColorResources.agentDrawerBg);
            Application.Current.Resources["DrawerGradientStart"] = Color.FromHex(ColorResources.agentDrawerStart);
            Application.Current.Resources["DrawerGradientEnd"] = Color.FromHex(ColorResources.agentDrawerEnd);
            Application.Current.Resources["ButtonStroke"] = Color.FromHex(ColorResources.agentButtonStroke);
        }
        /// <summary>
        /// Builds the whole theme from only two directSale colors. The drawer gradient repeats the
        /// page gradient (start to end). The navigation bar, drawer background and button stroke
        /// all take the gradient's end color.
        /// </summary>
        public static void MLMThemeColor()
        {
            Application.Current.Resources["GradientStartBg"] = Color.FromHex(ColorResources.directSaleGradientStart);
            Application.Current.Resources["GradientEndBg"] = Color.FromHex(ColorResources.directSaleGradientEnd);
            // Uses the gradient end color rather than a separate navigation bar entry, so the bar
            // matches the bottom of the page gradient.
            Application.Current.Resources["NavigationBarBg"]=Color.FromHex(ColorResources.directSaleGradientEnd);
            Application.Current.Resources["DrawerBg"] = Color.FromHex(ColorResources.directSaleGradientEnd);
            // The drawer gradient reuses the page gradient stops in the same order, so it matches
            // the page background.
            Application.Current.Resources["DrawerGradientStart"] = Color.FromHex(ColorResources.directSaleGradientStart);
            Application.Current.Resources["DrawerGradientEnd"] = Color.FromHex(ColorResources.directSaleGradientEnd);
            Application.Current.Resources["ButtonStroke"] = Color.FromHex(ColorResources.directSaleGradientEnd);
        }
    }
}
