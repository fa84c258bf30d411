using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Platform utilities: view snapshots, downloads, files, printing, permissions and device
    /// facts.
    /// </summary>
    public interface ICommonUtils
    {
        /// <summary>
        /// PNG bytes of the view drawn at the given size.
        /// </summary>
        byte[] ConvertToImage(View pView, double width, double height, bool isSaved = false);

        Task<byte[]> UrlToByteArray(string url);

        Task<Stream> UrlToStream(string url);

        /// <summary>
        /// True when the permission is already granted; otherwise it is requested and false is
        /// returned.
        /// </summary>
        Task<bool> GetLocationPermissionPopUpAsync();

        Task<bool> GetWriteExternalStoragePermissionAsync();

        void OpenSettings();

        /// <summary>
        /// Writes the stream to a file and returns its path.
        /// </summary>
        string Save(MemoryStream stream, string fileName = "SavedDocument.pdf");

        Task OpenPrint(string url, string Id, bool IsDownload = false);

        string CultureBaseFormat(string format, double number);

        string CurrentTimeZone();

        string DeviceID();

        void EnableGPS();

        /// <summary>
        /// Milliseconds since boot.
        /// </summary>
        long SystemClockERealtime();
    }
}
