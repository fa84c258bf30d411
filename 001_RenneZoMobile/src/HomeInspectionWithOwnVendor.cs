namespace RenneZo.Mobile
{
    /// <summary>
    /// A home inspection ordered from the user's own vendor.
    /// </summary>
    public class HomeInspectionWithOwnVendor
    {
        public HomeInspection HomeInspection { get; set; }
        public UserOwnVendor UserOwnVendor { get; set; }
    }
}
