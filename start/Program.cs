using System;
using Android.App;
using Android.Content;
using Android.OS;
using RenneZo.Droid;
using RenneZo.Mobile;

namespace RenneZo.Start
{
    /// <summary>
    /// Android's part of starting the app: MainActivity with an Intent (a deep link given on the command
    /// line as its data), OnCreate, the main-thread queue pumped, and the page on screen printed.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            using var servers = new Servers();
            System.Environment.SetEnvironmentVariable("HOME", servers.Folder);
            System.Environment.SetEnvironmentVariable("XDG_DATA_HOME", servers.Folder);
            Configuration.GetConfigSettingsUrl = servers.ConfigSettingsUrl;

            // The device's gallery folder, position ("lat,lng") and contacts file (vCard), before the link: --gallery, --position, --contacts.
            while (args.Length > 1 && args[0].StartsWith("--"))
            {
                if (args[0] == "--gallery") AndroidDevice.GalleryFolder = args[1];
                if (args[0] == "--position") AndroidDevice.Position = AndroidDevice.ParsePosition(args[1]);
                if (args[0] == "--contacts") AndroidDevice.ContactsFile = args[1];
                args = args[2..];
            }
            var link = args.Length > 0 ? args[0] : null;
            var activity = new MainActivity { Intent = link == null ? new Intent() : new Intent(Intent.ActionView, Android.Net.Uri.Parse(link)) };
            var instrumentation = new Instrumentation();
            instrumentation.CallActivityOnCreate(activity, null);
            Pump();
            if (link != null)
            {
                instrumentation.CallActivityOnNewIntent(activity, activity.Intent);
                Pump();
            }
            Console.WriteLine(Xamarin.Forms.Platform.Android.Platform.ScreenTree());
            return 0;
        }

        /// <summary>
        /// Runs the main-thread queue until it has been quiet for a while (network replies come in between).
        /// </summary>
        public static void Pump(int quietMilliseconds = 1500)
        {
            var quietSince = DateTime.UtcNow;
            while ((DateTime.UtcNow - quietSince).TotalMilliseconds < quietMilliseconds)
            {
                if (Looper.RunPending() > 0)
                {
                    quietSince = DateTime.UtcNow;
                }
                System.Threading.Thread.Sleep(20);
            }
        }
    }
}
