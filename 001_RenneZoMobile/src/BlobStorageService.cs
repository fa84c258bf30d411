/*
 * Uploads byte arrays and streams to Azure blob containers, checks whether blobs exist, deletes
 * them, and splits listed blob items into folder and file names. Each operation reaches its
 * container through GetContainerAsync. That method builds a client from the Configuration
 * credentials, creates the container if it is missing and sets blob-level public read access.
 * Large uploads are cut into 2 MB blocks, put one by one and then committed as a block list.
 * Multi-image uploads run at most two at a time. The file-upload methods build their URLs from
 * Configuration.FileStorageUrl, the container name and the blob name.
 */
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Auth;
using Microsoft.WindowsAzure.Storage.Blob;
using Microsoft.WindowsAzure.Storage.RetryPolicies;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;


namespace RenneZo.Mobile
{
    public partial class BlobStorage : IAzureBlobStorage
    {
        /// <summary>
        /// DeleteFile and IsFileExists call through this field when it is non-null, and otherwise
        /// through this instance itself.
        /// </summary>
        private IAzureBlobStorage blobStorage;
        public async Task<string> UploadStreamAsync(System.IO.Stream stream, string containerName, string blobName)
        {
            CloudBlockBlob blob = await GetBlockBlobAsync(containerName, blobName);
            // Rewinding means a stream that was just written is uploaded from its start rather
            // than from its end; a non-seekable stream throws here.
            stream.Position = 0;
            await blob.UploadFromStreamAsync(stream);
            // Unlike UploadFile, this returns only the blob name, not a URL.
            return blobName;
        }
        private async Task<string> UploadByteAsync(byte[] data, string containerName, string blobName)
        {
            CloudBlockBlob blob = await GetBlockBlobAsync(containerName, blobName);
            await blob.UploadFromByteArrayAsync(data, 0, data.Length);
            return blobName;
        }
        public async Task<CloudBlockBlob> GetBlockBlobAsync(string containerName, string blobName)
        {
            var container = await GetContainerAsync(containerName);
            // This returns only a reference, so the blob need not exist yet, although the
            // container is created by the call above.
            return container.GetBlockBlobReference(blobName);
        }
        public async Task<string> UploadFile(byte[] file, string containerName, string fileName)
        {
            await this.UploadByteAsync(file, containerName, fileName);
            // No separator is put between FileStorageUrl and the container name, so the configured
            // value must supply any trailing slash; for container "photos" and file "a.jpg" the
            // result is FileStorageUrl + "photos/a.jpg".
            return Configuration.FileStorageUrl + containerName + '/' + fileName;
        }
        private async Task<CloudBlobContainer> GetContainerAsync(string containerName)
        {
            StorageCredentials _storageCredentials = new StorageCredentials(Configuration.StorageAccount, Configuration.StorageKey);
            // The account and client are rebuilt on every call, with FileStorageUrl as the blob
            // endpoint and no table, queue or file endpoints.
            CloudStorageAccount storageAccount = new CloudStorageAccount(_storageCredentials, new Uri(Configuration.FileStorageUrl), null, null, null);
            var blobClient = storageAccount.CreateCloudBlobClient();
            var blobContainer = blobClient.GetContainerReference(containerName);
            await blobContainer.CreateIfNotExistsAsync();
            // This runs on every container lookup, so each operation makes an existence check plus
            // a read and a write of the permissions before doing its own work.
            await this.SetPublicContainerPermissions(blobContainer);
            return blobContainer;
        }

        public async Task SetPublicContainerPermissions(CloudBlobContainer container)
        {
            var permissions = await container.GetPermissionsAsync();
            // Blob access lets anyone read individual blobs by URL, but does not let them list the
            // container.
            permissions.PublicAccess = BlobContainerPublicAccessType.Blob;
            await container.SetPermissionsAsync(permissions);
        }

        /// <summary>
        /// Any exception, whether from a missing container, the network or the delete itself, is
        /// swallowed, so the caller cannot tell whether the blob was removed.
        /// </summary>
        public async Task DeleteAsync(string blobName, string containerName)
        {
            try
            {
                var blockBlob = await this.GetBlockBlobAsync(containerName, blobName);
                if (await this.ExistsAsync(blobName, containerName))
                {
                    await blockBlob.DeleteAsync();
                }
            }
            catch (Exception ex)
            {

            }
        }

        public async Task<bool> ExistsAsync(string blobName, string containerName)
        {
            var blockBlob = await this.GetBlockBlobAsync(containerName, blobName);
            return await blockBlob.ExistsAsync();
        }

        public async Task DeleteFile(string containerName, string fileName)
        {
            // The blob's existence is checked here and checked again inside DeleteAsync.
            if (await IsFileExists(containerName, fileName))
            {
                await (blobStorage ?? this).DeleteAsync(fileName, containerName);
            }
        }

        public async Task<bool> IsFileExists(string containerName, string fileName)
        {
            return await (blobStorage ?? this).ExistsAsync(fileName, containerName);
        }

        /// <summary>
        /// For a 5 MB input this yields three blocks of 2 MB, 2 MB and 1 MB with ids built from 0,
        /// 1 and 2. The loop stops after a short final block or once offset reaches the length, so
        /// an exact 4 MB input gives two blocks.
        /// </summary>
        private IEnumerable<FileBlock> GetFileBlocks(byte[] fileContent)
        {
            int blockSize = 1024 * 1024 * 2; //2MB
            HashSet<FileBlock> fileBlockUploadList = new HashSet<FileBlock>();
            if (fileContent.Length == 0)
                return new HashSet<FileBlock>();
            int startBlockId = 0;
            int offset = 0;
            int currentBlockSize = blockSize;
            while (currentBlockSize == blockSize && offset < fileContent.Length)
            {
                if (offset + currentBlockSize > fileContent.Length)
                    currentBlockSize = fileContent.Length - offset; //last block
                byte[] tempContent = new byte[currentBlockSize];
                Array.Copy(fileContent, offset, tempContent, 0, currentBlockSize);
                fileBlockUploadList.Add(new FileBlock()
                {
                    Content = tempContent,
                    Id = Convert.ToBase64String(BitConverter.GetBytes(startBlockId))
                });
                offset += currentBlockSize;
                startBlockId++;
            }
            return fileBlockUploadList;
        }
        /// <summary>
        /// Keys become blob names and values become contents. A null dictionary yields an empty
        /// list, and URLs are added in the order uploads finish, not in dictionary order.
        /// </summary>
        public async Task<List<string>> UploadListOfImagesToBlob(Dictionary<string, byte[]> dicImagesList, string containerName)
        {
            List<string> uploadedUrls = new List<string>();

            // The semaphore is disposed only after WhenAll completes, so no upload still holds it.
            using (SemaphoreSlim semaphoreSlim = new SemaphoreSlim(2))
            {
                var tasks = dicImagesList?.Select(async (dicImage) =>
                {
                    await semaphoreSlim.WaitAsync().ConfigureAwait(false);

                    try
                    {
                        var container = await GetContainerAsync(containerName);

                        CloudBlockBlob blob = container.GetBlockBlobReference(dicImage.Key);
                        using (var fileStream = new System.IO.MemoryStream(dicImage.Value))
                        {
                            fileStream.Position = 0;
                            await blob.UploadFromStreamAsync(fileStream).ConfigureAwait(false);
                            // Continuations may run on different pool threads at the same time, so
                            // the shared list is guarded.
                            lock (uploadedUrls)
                            {
                                uploadedUrls.Add(blob.Uri.ToString());
                            }
                        }

                    }
                    finally
                    {
                        // Releasing in finally keeps a failed upload from blocking the others.
                        // That failure resurfaces from WhenAll and discards the URL list.
                        semaphoreSlim.Release();
                    }
                });

                if (tasks != null)
                    await Task.WhenAll(tasks).ConfigureAwait(false);
            }
            return uploadedUrls;
        }
        public async Task<string> UploadBlockBlobInternal(byte[] fileContent, string containerName, string fileName)
        {
            var blobName = fileName;

            try
            {
                var blockBlob = await GetBlockBlobAsync(containerName, blobName);
                // These sizes govern stream-based transfers through this blob object; the blocks
                // below are put explicitly with their own sizes.
                blockBlob.StreamWriteSizeInBytes = 1024 * 1024 * 1;
                blockBlob.StreamMinimumReadSizeInBytes = 1024 * 1024 * 1;
                var options = new BlobRequestOptions
                {
                    ServerTimeout = TimeSpan.FromMinutes(180),
                    RetryPolicy = new ExponentialRetry(TimeSpan.Zero, 20)
                };
                HashSet<string> blocklist = new HashSet<string>();
                var filePartList = GetFileBlocks(fileContent).ToList();
                foreach (var filePart in filePartList)
                {
                    await blockBlob.PutBlockAsync(
                        filePart.Id,
                        new System.IO.MemoryStream(filePart.Content, true),
                        null, null, options, null);
                    blocklist.Add(filePart.Id);
                }
                // The blocks stay uncommitted and invisible until this list commits them as the
                // blob's content.
                await blockBlob.PutBlockListAsync(
                        blocklist,
                        null, options, null);
                // Cache control is sent in a separate request after the commit, so the blob
                // briefly exists without it.
                blockBlob.Properties.CacheControl = "max-age=300, must-revalidate";
                await blockBlob.SetPropertiesAsync();
            }
            catch (Exception ex)
            {
                throw;
            }
            // The URL comes from configuration, not from blockBlob.Uri.
            return Configuration.FileStorageUrl + containerName + '/' + blobName;
        }
    }

    public partial class AzureBlobItem
    {
        public Microsoft.WindowsAzure.Storage.Blob.IListBlobItem Item { get; }

        public AzureBlobItem(IListBlobItem item)
        {
            this.Item = item;
        }

        /// <summary>
        /// The exact type comparison means subclasses of these blob types do not match.
        /// </summary>
        public bool IsBlockBlob => this.Item.GetType() == typeof(CloudBlockBlob);

        public bool IsPageBlob => this.Item.GetType() == typeof(CloudPageBlob);

        public bool IsDirectory => this.Item.GetType() == typeof(CloudBlobDirectory);

        /// <summary>
        /// Any item that is not a directory is cast to CloudBlob, and that cast throws for other
        /// item types.
        /// </summary>
        public string BlobName => IsDirectory ? ((CloudBlobDirectory)this.Item).Prefix : ((CloudBlob)this.Item).Name;

        public string Folder
        {
            get
            {
                if (!BlobName.Contains("/"))
                    return "";
                // For "photos/2020/a.jpg" the folder is "photos/2020", and Name below gives
                // "a.jpg".
                return BlobName.Substring(0, BlobName.LastIndexOf("/"));
            }
        }

        public string Name
        {
            get
            {
                if (!BlobName.Contains("/"))
                    return BlobName;
                return BlobName.Substring(BlobName.LastIndexOf("/") + 1);
            }
        }
    }
    public class FileBlock
    {
        public string Id { get; set; }
        public byte[] Content { get; set; }
        public string FileName { get; set; }
    }
}
