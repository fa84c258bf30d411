/*
 * Removes blobs from, and checks whether a blob exists in, a named storage container.
 */
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public interface IAzureBlobStorage
    {
        Task DeleteAsync(string blobName, string containerName);

        Task<bool> ExistsAsync(string blobName, string containerName);
    }
}
