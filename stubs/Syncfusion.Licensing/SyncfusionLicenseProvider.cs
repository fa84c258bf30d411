// Stand-in for Syncfusion.Licensing: records the licence key the app registers; it makes up none and checks none.
namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        /// <summary>
        /// The key last given to RegisterLicense, as given (null before).
        /// </summary>
        public static string RegisteredKey { get; private set; }

        public static void RegisterLicense(string licenseKey)
        {
            RegisteredKey = licenseKey;
        }
    }
}
