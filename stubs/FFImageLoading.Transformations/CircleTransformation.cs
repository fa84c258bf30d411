// Stand-in for FFImageLoading.Transformations (not served by any registry here): the circle crop asked of an image; headless there are no pixels to crop.
using FFImageLoading.Work;

namespace FFImageLoading.Transformations
{
    public class CircleTransformation : ITransformation
    {
    }
}
