using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Platform photo and video pickers. The picked files are sent later through MessagingCenter
    /// ("ImagesSelected", "VideoSelected"), not returned.
    /// </summary>
    public interface IMediaService
    {
        Task OpenGallery();

        Task OpenVideoGallery();

        /// <summary>
        /// Returns {file path, thumbnail path, duration in seconds} of the video at url.
        /// </summary>
        string[] VideoData(string url);

        void ClearFiles(List<string> filePaths);
    }
}
