/*
 * Prints an existing file by passing its bytes straight to the Android print framework. The
 * framework calls OnLayout first, which reports a single document under the job name with no page
 * count. It then calls OnWrite, which copies the file into the destination the framework supplies.
 */
using Android.OS;
using Android.Print;

namespace RenneZo.Droid
{
    /// <summary>
    /// Hands a file already on the device (a downloaded PDF) to the print service as one document.
    /// </summary>
    public class FilePrintDocumentAdapter : PrintDocumentAdapter
    {
        readonly string jobName;
        readonly string filePath;

        public FilePrintDocumentAdapter(string jobName, string filePath)
        {
            this.jobName = jobName;
            this.filePath = filePath;
        }

        public override void OnLayout(PrintAttributes oldAttributes, PrintAttributes newAttributes, CancellationSignal cancellationSignal, LayoutResultCallback callback, Bundle extras)
        {
            if (cancellationSignal.IsCanceled)
            {
                callback.OnLayoutCancelled();
                return;
            }
            // The true argument tells the framework the layout changed, so it goes on to request
            // the content.
            callback.OnLayoutFinished(new PrintDocumentInfo.Builder(jobName).SetContentType(PrintContentType.Document).Build(), true);
        }

        /// <summary>
        /// Copies the whole file to the print destination.
        /// </summary>
        public override void OnWrite(PageRange[] pages, ParcelFileDescriptor destination, CancellationSignal cancellationSignal, WriteResultCallback callback)
        {
            try
            {
                var output = new Java.IO.FileOutputStream(destination.FileDescriptor);
                // The whole file is read into memory at once. Any read or write error lands in the
                // catch and is reported as a failed write with its message.
                output.Write(System.IO.File.ReadAllBytes(filePath));
                output.Close();
                // All pages are reported as written, whatever range was requested, because the
                // file is copied whole.
                callback.OnWriteFinished(new[] { PageRange.AllPages });
            }
            catch (System.Exception ex)
            {
                callback.OnWriteFailed(ex.Message);
            }
        }
    }
}
