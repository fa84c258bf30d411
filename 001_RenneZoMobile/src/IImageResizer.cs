using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public interface IImageResizer
    {
        /// <summary>
        /// JPEG bytes no wider than width, keeping the aspect ratio.
        /// </summary>
        Task<byte[]> ResizeImage(byte[] imageData, float width, float height);

        byte[] ReadAllBytes(string path);
    }
}
