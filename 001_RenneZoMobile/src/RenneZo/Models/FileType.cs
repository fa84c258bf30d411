/*
 * Lists three file kinds: Photo is 0, Video is 1 and Thumbnail is 2.
 */
namespace RenneZo.Models
{
    public enum FileType
    {
        Photo,
        Video,
        Thumbnail
    }
}
