// Stand-in for Mono.Android's Android.Net, Android.Database, Android.Provider, Android.Media, Android.Locations, Android.Print and Android.Icu.Text parts: the members the Droid head calls.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string text;

        Uri(string text)
        {
            this.text = text;
        }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public static Uri WithAppendedPath(Uri baseUri, string pathSegment) => new Uri(baseUri.text.TrimEnd('/') + "/" + System.Uri.EscapeDataString(pathSegment));

        public override string ToString() => text;
    }
}

namespace Android.Database
{
    public interface ICursor : IDisposable
    {
        int Count { get; }
        bool MoveToFirst();
        bool MoveToNext();
        int GetColumnIndex(string columnName);
        int GetColumnIndexOrThrow(string columnName);
        string GetString(int columnIndex);
        long GetLong(int columnIndex);
        int GetInt(int columnIndex);
        void Close();
    }

    public class MatrixCursor : Java.Lang.Object, ICursor
    {
        readonly string[] columns;
        readonly List<object[]> rows = new List<object[]>();
        int position = -1;

        public MatrixCursor(string[] columnNames)
        {
            columns = columnNames;
        }

        public void AddRow(object[] columnValues) => rows.Add(columnValues);

        public int Count => rows.Count;

        public bool MoveToFirst() => Move(0);

        public bool MoveToNext() => Move(position + 1);

        bool Move(int to)
        {
            position = Math.Min(to, rows.Count);
            return position < rows.Count;
        }

        public int GetColumnIndex(string columnName) => Array.IndexOf(columns, columnName);

        public int GetColumnIndexOrThrow(string columnName)
        {
            int index = GetColumnIndex(columnName);
            if (index < 0)
            {
                throw new ArgumentException("column '" + columnName + "' does not exist");
            }
            return index;
        }

        object Value(int columnIndex)
        {
            if (position < 0 || position >= rows.Count)
            {
                throw new IndexOutOfRangeException("Index " + position + " requested, with a size of " + rows.Count);
            }
            return rows[position][columnIndex];
        }

        public string GetString(int columnIndex) => Value(columnIndex)?.ToString();

        public long GetLong(int columnIndex) => Convert.ToInt64(Value(columnIndex));

        public int GetInt(int columnIndex) => Convert.ToInt32(Value(columnIndex));

        public void Close()
        {
        }
    }
}

namespace Android.Provider
{
    public enum ThumbnailKind
    {
        MiniKind = 1,
        FullScreenKind = 2,
        MicroKind = 3
    }

    public enum VideoThumbnailKind
    {
        MiniKind = 1,
        FullScreenKind = 2,
        MicroKind = 3
    }

    public class Settings
    {
        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";
    }

    public static class DocumentsContract
    {
        /// <summary>
        /// The id of a document URI (".../document/image%3A42" gives "image:42").
        /// </summary>
        public static string GetDocumentId(Android.Net.Uri documentUri)
        {
            var segments = documentUri.ToString().Split('/');
            if (segments.Length < 2 || segments[segments.Length - 2] != "document")
            {
                throw new ArgumentException("Invalid URI: " + documentUri);
            }
            return System.Uri.UnescapeDataString(segments[segments.Length - 1]);
        }
    }

    public class MediaStore
    {
        public class MediaColumns
        {
            public const string Data = "_data";
            public const string Id = "_id";
        }

        public class Images
        {
            public class ImageColumns
            {
                public const string Data = "_data";
            }

            public class Media
            {
                public static Android.Net.Uri InternalContentUri => Android.Net.Uri.Parse("content://media/internal/images/media");
                public static Android.Net.Uri ExternalContentUri => Android.Net.Uri.Parse("content://media/external/images/media");

                public class InterfaceConsts
                {
                    public const string Id = "_id";
                    public const string Data = "_data";
                }
            }
        }

        public class Video
        {
            public class Media
            {
                public static Android.Net.Uri ExternalContentUri => Android.Net.Uri.Parse("content://media/external/video/media");

                public class InterfaceConsts
                {
                    public const string Duration = "duration";
                }
            }

            public class VideoColumns
            {
                public const string Data = "_data";
                public const string Id = "_id";
                public const string MiniThumbMagic = "mini_thumb_magic";
            }

            public class Thumbnails
            {
                public const string Data = "_data";
                public const string VideoId = "video_id";

                public static Android.Net.Uri ExternalContentUri => Android.Net.Uri.Parse("content://media/external/video/thumbnails");

                /// <summary>
                /// The media store is empty here, so no video id has a thumbnail.
                /// </summary>
                public static Bitmap GetThumbnail(ContentResolver cr, long origId, VideoThumbnailKind kind, BitmapFactory.Options options) => null;
            }
        }
    }
}

namespace Android.Media
{
    public class MediaPlayer : Java.Lang.Object
    {
        public interface IOnCompletionListener
        {
            void OnCompletion(MediaPlayer mp);
        }

        public class ErrorEventArgs : EventArgs
        {
        }

        public class InfoEventArgs : EventArgs
        {
            public MediaInfo What { get; set; }
        }
    }

    public enum MediaInfo
    {
        BufferingStart = 701,
        BufferingEnd = 702
    }

    public static class ThumbnailUtils
    {
        /// <summary>
        /// A blank frame of the kind's size (512x384 mini, 96x96 micro) for a file that exists,
        /// null otherwise.
        /// </summary>
        public static Bitmap CreateVideoThumbnail(string filePath, Android.Provider.ThumbnailKind kind)
        {
            if (!System.IO.File.Exists(filePath))
            {
                return null;
            }
            // Any existing file gets a blank bitmap here, whatever it holds, while Android's
            // ThumbnailUtils decodes a frame from the video and gives null when it cannot.
            return kind == Android.Provider.ThumbnailKind.MicroKind
                ? Bitmap.CreateBitmap(96, 96, Bitmap.Config.Argb8888)
                : Bitmap.CreateBitmap(512, 384, Bitmap.Config.Argb8888);
        }
    }
}

namespace Android.Locations
{
    public enum Availability
    {
        OutOfService = 0,
        TemporarilyUnavailable = 1,
        Available = 2
    }

    public class Location : Java.Lang.Object
    {
        public Location(string provider)
        {
            Provider = provider;
        }

        public string Provider { get; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public interface ILocationListener
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider);
        void OnProviderEnabled(string provider);
        void OnStatusChanged(string provider, Availability status, Android.OS.Bundle extras);
    }

    /// <summary>
    /// A listener gets the device's position (AndroidDevice.Position) once it asks, when one is
    /// set, and every fix the host sets with SetTestProviderLocation.
    /// </summary>
    public class LocationManager : Java.Lang.Object
    {
        public const string NetworkProvider = "network";

        readonly List<(string provider, ILocationListener listener)> listeners = new List<(string, ILocationListener)>();

        /// <summary>
        /// The minTime and minDistance arguments are ignored here, while Android's LocationManager
        /// uses them to limit how often updates reach the listener.
        /// </summary>
        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener)
        {
            listeners.Add((provider, listener));
            if (Android.OS.AndroidDevice.Position is var (lat, lng))
            {
                new Android.OS.Handler().Post(() => listener.OnLocationChanged(new Location(provider) { Latitude = lat, Longitude = lng }));
            }
        }

        public void RemoveUpdates(ILocationListener listener) => listeners.RemoveAll(l => l.listener == listener);

        public void SetTestProviderLocation(string provider, Location location)
        {
            foreach (var (p, listener) in listeners.ToList())
            {
                if (p == provider)
                {
                    new Android.OS.Handler().Post(() => listener.OnLocationChanged(location));
                }
            }
        }
    }
}

namespace Android.Print
{
    public class PrintAttributes : Java.Lang.Object
    {
    }

    public class PageRange : Java.Lang.Object
    {
        public static PageRange AllPages { get; } = new PageRange();
    }

    public enum PrintContentType
    {
        Document = 0,
        Photo = 1
    }

    public class PrintDocumentInfo : Java.Lang.Object
    {
        PrintDocumentInfo(string name, PrintContentType contentType)
        {
            Name = name;
            ContentType = contentType;
        }

        public string Name { get; }
        public PrintContentType ContentType { get; }

        public class Builder : Java.Lang.Object
        {
            readonly string name;
            PrintContentType contentType;

            public Builder(string name)
            {
                this.name = name;
            }

            public Builder SetContentType(PrintContentType type)
            {
                contentType = type;
                return this;
            }

            public PrintDocumentInfo Build() => new PrintDocumentInfo(name, contentType);
        }
    }

    public abstract class PrintDocumentAdapter : Java.Lang.Object
    {
        public abstract void OnLayout(PrintAttributes oldAttributes, PrintAttributes newAttributes, Android.OS.CancellationSignal cancellationSignal, LayoutResultCallback callback, Android.OS.Bundle extras);

        public abstract void OnWrite(PageRange[] pages, Android.OS.ParcelFileDescriptor destination, Android.OS.CancellationSignal cancellationSignal, WriteResultCallback callback);

        public class LayoutResultCallback : Java.Lang.Object
        {
            internal PrintDocumentInfo Info;

            public virtual void OnLayoutFinished(PrintDocumentInfo info, bool changed) => Info = info;

            public virtual void OnLayoutCancelled()
            {
            }
        }

        public class WriteResultCallback : Java.Lang.Object
        {
            internal bool Finished;

            public virtual void OnWriteFinished(PageRange[] pages) => Finished = true;

            public virtual void OnWriteFailed(string error)
            {
            }
        }
    }

    public class PrintJob : Java.Lang.Object
    {
        internal PrintJob(string name, string document)
        {
            Name = name;
            Document = document;
        }

        public string Name { get; }

        /// <summary>
        /// The spooled file the adapter wrote, or null if it wrote none.
        /// </summary>
        public string Document { get; }
    }

    /// <summary>
    /// Spools each job as the printer service would: lays the document out, has the adapter
    /// write it to a spool file, and keeps the job.
    /// </summary>
    public class PrintManager : Java.Lang.Object
    {
        public static List<PrintJob> Jobs { get; } = new List<PrintJob>();

        /// <summary>
        /// The layout and write steps run at once, on the caller's thread, with no print dialog and
        /// a cancellation signal that is never cancelled, while Android hands the job to the
        /// system's print spooler and calls the adapter later.
        /// </summary>
        public PrintJob Print(string printJobName, PrintDocumentAdapter documentAdapter, PrintAttributes attributes)
        {
            var cancel = new Android.OS.CancellationSignal();
            var layout = new PrintDocumentAdapter.LayoutResultCallback();
            documentAdapter.OnLayout(null, attributes, cancel, layout, null);
            var spool = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "print_" + Guid.NewGuid().ToString("N"));
            var write = new PrintDocumentAdapter.WriteResultCallback();
            documentAdapter.OnWrite(new[] { PageRange.AllPages }, new Android.OS.ParcelFileDescriptor(spool), cancel, write);
            var job = new PrintJob(printJobName, write.Finished ? spool : null);
            Jobs.Add(job);
            return job;
        }
    }
}

namespace Android.Icu.Text
{
    /// <summary>
    /// This class has no members here, while Android's ICU ListFormatter has GetInstance and
    /// Format.
    /// </summary>
    public class ListFormatter : Java.Lang.Object
    {
    }
}
