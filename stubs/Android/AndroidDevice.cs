// Stand-in for what a device holds of its own: its gallery (the pictures, videos and documents in a folder), its position, its contacts (a vCard file, as a phone exports them) and the runtime permissions the user allowed the app, and Android.Provider.ContactsContract. The start and the tests set them; the system's pickers, the location manager, the contacts provider and the permission requests serve them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Android.Content;
using Android.Database;

namespace Android.OS
{
    /// <summary>
    /// The device's own content. Unset, the gallery is empty, the position unknown (location off)
    /// and there are no contacts. The start sets them from its options; RENNEZO_GALLERY,
    /// RENNEZO_POSITION ("lat,lng") and RENNEZO_CONTACTS give them too.
    /// </summary>
    public static class AndroidDevice
    {
        public static string GalleryFolder { get; set; } = System.Environment.GetEnvironmentVariable("RENNEZO_GALLERY");

        public static (double Latitude, double Longitude)? Position { get; set; } = ParsePosition(System.Environment.GetEnvironmentVariable("RENNEZO_POSITION"));

        public static string ContactsFile { get; set; } = System.Environment.GetEnvironmentVariable("RENNEZO_CONTACTS");

        /// <summary>
        /// The runtime permissions the user has allowed the app: none after install, each one the
        /// app requests once the user allows it. Emptying it is the user revoking them in the
        /// system's settings.
        /// </summary>
        public static HashSet<string> Permissions { get; } = new HashSet<string>();

        /// <summary>
        /// "30.27,-97.74" gives (30.27, -97.74); empty gives null.
        /// </summary>
        public static (double, double)? ParsePosition(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }
            var parts = text.Split(',');
            return (double.Parse(parts[0], CultureInfo.InvariantCulture), double.Parse(parts[1], CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The gallery's files of a MIME type ("image/*", "video/*", "application/*", "*/*"), by name.
        /// </summary>
        public static string[] Gallery(string type)
        {
            if (string.IsNullOrEmpty(GalleryFolder) || !Directory.Exists(GalleryFolder))
            {
                return new string[0];
            }
            var kind = (type ?? "*/*").Split('/')[0];
            return Directory.GetFiles(GalleryFolder).Where(f => kind == "*" || MimeType(f).StartsWith(kind + "/")).OrderBy(f => f, StringComparer.Ordinal).ToArray();
        }

        public static string MimeType(string path)
        {
            var extension = Path.GetExtension(path).TrimStart('.').ToLowerInvariant();
            switch (extension)
            {
                case "jpg":
                case "jpeg":
                    return "image/jpeg";
                case "png":
                case "gif":
                case "bmp":
                case "webp":
                case "heic":
                    return "image/" + extension;
                case "mp4":
                case "3gp":
                case "mov":
                case "mkv":
                case "webm":
                case "avi":
                    return "video/" + extension;
                default:
                    return "application/" + extension;
            }
        }

        /// <summary>
        /// What the system's picker answers an ACTION_GET_CONTENT/ACTION_PICK (or a chooser of one):
        /// the gallery's files of the intent's type, all of them as ClipData when several may be
        /// picked, else the first as Data; null (cancelled) when there are none or the intent is
        /// not a pick.
        /// </summary>
        internal static Intent Pick(Intent intent)
        {
            var target = intent.Action == Intent.ActionChooser ? intent.Extras?.Get(Intent.ExtraIntent) as Intent : intent;
            if (target == null || (target.Action != Intent.ActionGetContent && target.Action != Intent.ActionPick))
            {
                return null;
            }
            var files = Gallery(target.Type);
            if (files.Length == 0)
            {
                return null;
            }
            var uris = files.Select(f => Android.Net.Uri.Parse("file://" + f)).ToList();
            var data = new Intent();
            if (target.Extras?.Get(Intent.ExtraAllowMultiple) as bool? == true)
            {
                data.ClipData = ClipData.NewRawUri("", uris[0]);
                uris.Skip(1).ToList().ForEach(u => data.ClipData.AddItem(new ClipData.Item(u)));
            }
            else
            {
                data.SetData(uris[0]);
            }
            return data;
        }

        /// <summary>
        /// The contacts provider's tables over the contacts file (one row per contact, phone or
        /// email; ids are the contact's place in the file); null for other URIs.
        /// </summary>
        internal static ICursor Query(Android.Net.Uri uri, string[] projection)
        {
            var text = uri.ToString();
            if (!text.StartsWith(Android.Provider.ContactsContract.Authority))
            {
                return null;
            }
            var contacts = Contacts();
            var rows = new List<Dictionary<string, object>>();
            for (int i = 0; i < contacts.Count; i++)
            {
                var (name, phones, emails) = contacts[i];
                var row = new Dictionary<string, object> { ["_id"] = (long)(i + 1), ["contact_id"] = (long)(i + 1), ["display_name"] = name };
                if (text == Android.Provider.ContactsContract.Contacts.ContentUri.ToString())
                {
                    rows.Add(row);
                }
                var values = text == Android.Provider.ContactsContract.CommonDataKinds.Phone.ContentUri.ToString() ? phones
                    : text == Android.Provider.ContactsContract.CommonDataKinds.Email.ContentUri.ToString() ? emails : new List<string>();
                rows.AddRange(values.Select(v => new Dictionary<string, object>(row) { ["data1"] = v }));
            }
            var columns = projection ?? new[] { "_id", "contact_id", "display_name", "data1" };
            var cursor = new MatrixCursor(columns);
            rows.ForEach(r => cursor.AddRow(columns.Select(c => r.TryGetValue(c, out var v) ? v : null).ToArray()));
            return cursor;
        }

        /// <summary>
        /// The vCards of the contacts file: each card's FN with its TEL and EMAIL values.
        /// </summary>
        static List<(string Name, List<string> Phones, List<string> Emails)> Contacts()
        {
            var contacts = new List<(string, List<string>, List<string>)>();
            if (string.IsNullOrEmpty(ContactsFile) || !File.Exists(ContactsFile))
            {
                return contacts;
            }
            (string Name, List<string> Phones, List<string> Emails) card = default;
            foreach (var line in File.ReadAllLines(ContactsFile))
            {
                var colon = line.IndexOf(':');
                var key = colon < 0 ? line.Trim().ToUpperInvariant() : line.Substring(0, colon).Split(';')[0].Trim().ToUpperInvariant();
                var value = colon < 0 ? "" : line.Substring(colon + 1).Trim();
                if (key == "BEGIN")
                {
                    card = (null, new List<string>(), new List<string>());
                }
                else if (key == "FN")
                {
                    card.Name = value;
                }
                else if (key == "TEL" && card.Phones != null)
                {
                    card.Phones.Add(value);
                }
                else if (key == "EMAIL" && card.Emails != null)
                {
                    card.Emails.Add(value);
                }
                else if (key == "END" && card.Phones != null)
                {
                    contacts.Add(card);
                    card = default;
                }
            }
            return contacts;
        }
    }
}

namespace Android.Provider
{
    public static class ContactsContract
    {
        internal const string Authority = "content://com.android.contacts";

        public static class Contacts
        {
            public static Android.Net.Uri ContentUri => Android.Net.Uri.Parse(Authority + "/contacts");

            public static class InterfaceConsts
            {
                public const string Id = "_id";
                public const string DisplayName = "display_name";
            }
        }

        public static class CommonDataKinds
        {
            public static class Phone
            {
                public const string Number = "data1";

                public static Android.Net.Uri ContentUri => Android.Net.Uri.Parse(Authority + "/data/phones");

                public static class InterfaceConsts
                {
                    public const string ContactId = "contact_id";
                    public const string DisplayName = "display_name";
                }
            }

            public static class Email
            {
                public const string Address = "data1";

                public static Android.Net.Uri ContentUri => Android.Net.Uri.Parse(Authority + "/data/emails");

                public static class InterfaceConsts
                {
                    public const string ContactId = "contact_id";
                }
            }
        }
    }
}
