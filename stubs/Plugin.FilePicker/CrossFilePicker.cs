// Stand-in for Xamarin.Plugin.FilePicker (not served by any registry here): the members the app calls. Until the Android host sets the device's own (Forms.Init), the picker comes back cancelled.
using System.Threading.Tasks;
using Plugin.FilePicker.Abstractions;

namespace Plugin.FilePicker.Abstractions
{
    public class FileData
    {
        public string FileName { get; set; }

        public byte[] DataArray { get; set; }
    }

    public interface IFilePicker
    {
        Task<FileData> PickFile();
    }
}

namespace Plugin.FilePicker
{
    public static class CrossFilePicker
    {
        public static IFilePicker Current { get; set; } = new NoFilePicker();
    }

    class NoFilePicker : IFilePicker
    {
        public Task<FileData> PickFile() => Task.FromResult<FileData>(null);
    }
}
