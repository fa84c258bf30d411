// Stand-in for Mono.Android's Android.OS, Android.Runtime, Android.Util and Android.Manifest parts: the members the Droid head calls, with a main looper the host pumps.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
            public const string Camera = "android.permission.CAMERA";
            public const string ReadContacts = "android.permission.READ_CONTACTS";
        }
    }

    public static class Resource
    {
        public static class Attribute
        {
            public const int StatePressed = 16842919;
        }
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2
    }

    [AttributeUsage(AttributeTargets.All)]
    public class GeneratedEnumAttribute : System.Attribute
    {
    }

    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.Util
{
    public static class Log
    {
        public static int Debug(string tag, string format, params object[] args)
        {
            var line = tag + ": " + string.Format(format, args);
            System.Diagnostics.Debug.WriteLine(line);
            return line.Length;
        }
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        /// <summary>
        /// Fixed defaults of 1080 by 1920 pixels at density 3 unless set; Android fills these from
        /// the display.
        /// </summary>
        public int WidthPixels { get; set; } = 1080;
        public int HeightPixels { get; set; } = 1920;
        public float Density { get; set; } = 3f;
    }

    public interface IAttributeSet
    {
    }

    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public ICollection<string> KeySet() => values.Keys;

        public string GetString(string key) => values.TryGetValue(key, out var value) ? value as string : null;

        public void PutString(string key, string value) => values[key] = value;

        internal void Put(string key, object value) => values[key] = value;

        internal object Get(string key) => values.TryGetValue(key, out var value) ? value : null;
    }

    public enum BuildVersionCodes
    {
        M = 23,
        P = 28
    }

    public class Build
    {
        public class VERSION
        {
            /// <summary>
            /// Always API level 28 here, whatever the host; on a device it is that device's level.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
        }
    }

    /// <summary>
    /// The main thread's message queue. Nothing runs it by itself: the host calls RunPending,
    /// as a device's main loop would.
    /// </summary>
    public class Looper
    {
        readonly List<(long due, Action action)> queue = new List<(long, Action)>();
        readonly Stopwatch clock = Stopwatch.StartNew();

        public static Looper MainLooper { get; } = new Looper();

        internal void Post(Action action, long delayMillis)
        {
            lock (queue)
            {
                queue.Add((clock.ElapsedMilliseconds + delayMillis, action));
            }
        }

        /// <summary>
        /// Runs the queued actions that are due, in order, including those they queue; returns how
        /// many ran.
        /// </summary>
        public static int RunPending()
        {
            var looper = MainLooper;
            // The thread that runs the main queue is the main thread: awaits begun on it resume on the queue.
            if (!(System.Threading.SynchronizationContext.Current is MainThreadContext))
            {
                System.Threading.SynchronizationContext.SetSynchronizationContext(new MainThreadContext());
            }
            int count = 0;
            while (true)
            {
                Action next = null;
                lock (looper.queue)
                {
                    var now = looper.clock.ElapsedMilliseconds;
                    // Among the due actions the earliest posted runs first, not the earliest due
                    // as in Android's message queue.
                    int index = looper.queue.FindIndex(item => item.due <= now);
                    if (index >= 0)
                    {
                        next = looper.queue[index].action;
                        looper.queue.RemoveAt(index);
                    }
                }
                if (next == null)
                {
                    return count;
                }
                next();
                count++;
            }
        }
    }

    /// <summary>
    /// The main thread's synchronization context: what is posted to it runs on the main queue.
    /// </summary>
    public sealed class MainThreadContext : System.Threading.SynchronizationContext
    {
        public override void Post(System.Threading.SendOrPostCallback d, object state) => Looper.MainLooper.Post(() => d(state), 0);

        public override System.Threading.SynchronizationContext CreateCopy() => this;
    }

    public class Handler : Java.Lang.Object
    {
        readonly Looper looper;

        public Handler() : this(Looper.MainLooper)
        {
        }

        public Handler(Looper looper)
        {
            this.looper = looper;
        }

        public bool Post(Action action)
        {
            looper.Post(action, 0);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            looper.Post(action, delayMillis);
            return true;
        }
    }

    public static class Environment
    {
        public static Java.IO.File ExternalStorageDirectory
        {
            get
            {
                var path = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal, System.Environment.SpecialFolderOption.Create), "sdcard");
                System.IO.Directory.CreateDirectory(path);
                return new Java.IO.File(path);
            }
        }

        public static bool IsExternalStorageEmulated => true;

        public static string DirectoryDownloads => "Download";
    }

    public static class SystemClock
    {
        public static long ElapsedRealtime() => System.Environment.TickCount64;
    }

    public class CancellationSignal : Java.Lang.Object
    {
        public bool IsCanceled { get; private set; }

        public void Cancel() => IsCanceled = true;
    }

    public class ParcelFileDescriptor : Java.Lang.Object
    {
        internal ParcelFileDescriptor(string path)
        {
            FileDescriptor = new Java.IO.FileDescriptor { Path = path };
        }

        public Java.IO.FileDescriptor FileDescriptor { get; }
    }
}
