using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Lists the photos and videos stored on the device.
    /// </summary>
    public interface IMediaFiles
    {
        Task<List<PhotoVideoModel>> GetVideoFile(string filePath);

        Task<List<PhotoVideoModel>> GetPhotoFile(string filePath);

        Task<List<PhotoVideoModel>> GetAllFiles();
    }
}
