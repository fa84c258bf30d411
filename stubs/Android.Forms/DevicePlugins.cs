// Stand-in for the Android halves of Plugin.Media, Plugin.FilePicker and Plugin.Geolocator: on the device they serve its gallery, its camera and its position, here those of the device stand-in (Android.OS.AndroidDevice).
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Plugin.FilePicker.Abstractions;
using Plugin.Geolocator.Abstractions;
using Plugin.Media.Abstractions;

namespace Xamarin.Forms.Platform.Android
{
    static class DevicePlugins
    {
        /// <summary>
        /// What the plug-ins' Android assemblies do in place of their portable halves.
        /// </summary>
        internal static void Init()
        {
            Plugin.Media.CrossMedia.Current = new DeviceMedia();
            Plugin.FilePicker.CrossFilePicker.Current = new DeviceFilePicker();
            Plugin.Geolocator.CrossGeolocator.Current = new DeviceGeolocator();
        }
    }

    /// <summary>
    /// A pick is the gallery's first picture; the camera's shot (or recording) is the gallery's
    /// first picture (or video), saved as the options name it in the app's Pictures folder. An
    /// empty gallery is a pick or shot the user cancelled (null). Each answer comes later, on the
    /// main looper, as the picker's or camera's activity result does.
    /// </summary>
    class DeviceMedia : IMedia
    {
        public bool IsCameraAvailable => true;

        public bool IsTakePhotoSupported => true;

        public bool IsPickPhotoSupported => true;

        public bool IsTakeVideoSupported => true;

        public Task<bool> Initialize() => Task.FromResult(true);

        public Task<MediaFile> PickPhotoAsync() => Later(() =>
        {
            var file = AndroidDevice.Gallery("image/*").FirstOrDefault();
            return file == null ? null : new MediaFile(file);
        });

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => Later(() => Take("image/*", options));

        public Task<MediaFile> TakeVideoAsync(StoreVideoOptions options) => Later(() => Take("video/*", options));

        static Task<MediaFile> Later(Func<MediaFile> answer)
        {
            var result = new TaskCompletionSource<MediaFile>();
            new Handler(Looper.MainLooper).Post(() => result.SetResult(answer()));
            return result.Task;
        }

        static MediaFile Take(string type, StoreCameraMediaOptions options)
        {
            var source = AndroidDevice.Gallery(type).FirstOrDefault();
            if (source == null)
            {
                return null;
            }
            var folder = Path.Combine(Forms.Context.FilesDir.Path, "Pictures", options?.Directory ?? "");
            Directory.CreateDirectory(folder);
            var name = string.IsNullOrEmpty(options?.Name) ? Path.GetFileName(source) : options.Name;
            var target = Path.Combine(folder, Path.GetFileNameWithoutExtension(name) + "_" + DateTime.Now.Ticks + Path.GetExtension(name));
            File.Copy(source, target);
            return new MediaFile(target);
        }
    }

    /// <summary>
    /// The user picks the gallery's first document (a file that is no picture or video); none is
    /// a cancelled pick.
    /// </summary>
    class DeviceFilePicker : IFilePicker
    {
        public Task<FileData> PickFile()
        {
            var file = AndroidDevice.Gallery("application/*").FirstOrDefault();
            return Task.FromResult(file == null ? null : new FileData { FileName = Path.GetFileName(file), DataArray = File.ReadAllBytes(file) });
        }
    }

    /// <summary>
    /// The device's position; with none set, location is off (available, not enabled) and no fix
    /// is known.
    /// </summary>
    class DeviceGeolocator : IGeolocator
    {
        public double DesiredAccuracy { get; set; } = 100;

        public bool IsGeolocationAvailable => true;

        public bool IsGeolocationEnabled => AndroidDevice.Position != null;

        public Task<Plugin.Geolocator.Abstractions.Position> GetLastKnownLocationAsync() => Task.FromResult(Current());

        public Task<Plugin.Geolocator.Abstractions.Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false) => Task.FromResult(Current());

        static Plugin.Geolocator.Abstractions.Position Current() =>
            AndroidDevice.Position is var (lat, lng) ? new Plugin.Geolocator.Abstractions.Position { Latitude = lat, Longitude = lng } : null;
    }
}
