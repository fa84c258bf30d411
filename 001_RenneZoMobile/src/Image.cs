/*
 * Image view built on FFImageLoading's CachedImage, adding nothing of its own.
 */
using FFImageLoading.Forms;

namespace RenneZo.Mobile
{
    public class Image : CachedImage
    {
        public Image()
        {
        }
    }
}
