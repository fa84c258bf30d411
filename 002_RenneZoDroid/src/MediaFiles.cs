/*
 * Collects photo and video entries from the device media store as PhotoVideoModel items, and wraps
 * single chosen paths into lists. GetAllFiles runs on a worker thread: it reads every external
 * image path, then every external video row, and for each video looks up its id and queries the
 * thumbnail table for a thumbnail path. Photos come first in the result, then videos, each group
 * in id order. Query failures are logged and the methods return what was gathered up to that
 * point. GetPhotoFile and GetVideoFile add to lists kept on the instance, so repeated calls return
 * growing lists.
 */
using Android.App;
using Android.Content;
using Android.Provider;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.CurrentActivity;
using RenneZo.Mobile;
using RenneZo.Models;
using Android.Graphics;
using Java.IO;
using Android.Media;
using System;
using System.Diagnostics;
using Android.Net;

[assembly: Xamarin.Forms.Dependency(typeof(RenneZo.Droid.MediaFiles))]
namespace RenneZo.Droid
{
    public class MediaFiles : IMediaFiles
    {
        /// <summary>
        /// The activity is read once when the instance is created, and every content-resolver query
        /// below goes through it.
        /// </summary>
        Android.App.Activity activity = CrossCurrentActivity.Current.Activity;
        /// <summary>
        /// Projection used by getFileId so that only the media id column is read back.
        /// </summary>
        string[] mediaColumns = { MediaStore.MediaColumns.Id };
        
        /// <summary>
        /// These lists live as long as the instance: each GetPhotoFile or GetVideoFile call adds
        /// one entry and returns the whole list, so calls with paths a then b return [a, b] on the
        /// second call.
        /// </summary>
        List<PhotoVideoModel> lstPhoto = new List<PhotoVideoModel>();
        List<PhotoVideoModel> lstVideo = new List<PhotoVideoModel>();
        public MediaFiles()
        {
           

        }

        /// <summary>
        /// Completes synchronously: the path becomes a video entry with no thumbnail.
        /// </summary>
        public async Task<List<PhotoVideoModel>> GetVideoFile(string filePath)
        {
            lstVideo.Add(new PhotoVideoModel()
            {
                FileType = FileType.Video,
                VideoUrl = filePath
            });
            return lstVideo;

        }

        /// <summary>
        /// Completes synchronously: the path becomes a thumbnail entry with no video URL.
        /// </summary>
        public async Task<List<PhotoVideoModel>> GetPhotoFile(string filePath)
        {
            lstPhoto.Add(new PhotoVideoModel()
            {
                FileType = FileType.Thumbnail,
                ThumbnailUrl = filePath
            });

            return lstPhoto;
        }

        public async Task<List<PhotoVideoModel>> GetAllFiles()
        {
            List<PhotoVideoModel> lstPhotoVideo = new List<PhotoVideoModel>();

            // The media-store queries run off the calling thread; the list is filled only inside
            // this task and returned after the task finishes.
            await Task.Run(() => {
                List<string> photoList = GetAllPhotosPath();
                foreach (var l in photoList)
                {
                    lstPhotoVideo.Add(new PhotoVideoModel()
                    {
                        FileType = FileType.Thumbnail,
                        ThumbnailUrl = l
                    });
                }

                // A video whose thumbnail lookup throws is left out; a video with no thumbnail row
                // is still added, with a null ThumbnailUrl.
                var videoList = GetAllVideos();
                foreach (var l in videoList)
                {
                    lstPhotoVideo.Add(new PhotoVideoModel()
                    {
                        FileType = FileType.Video,
                        ThumbnailUrl = l.VideoThumbnail,
                        VideoUrl = l.VideoUrl

                    });
                }

            });

            return lstPhotoVideo;

        }

        /// <summary>
        /// Returns the Data column of every external image row, sorted by id; when the cursor is
        /// null or empty the list is empty, and when a read throws it holds the paths read before
        /// the failure.
        /// </summary>
        List<string> GetAllPhotosPath()
        {
            List<string> lstPath = new List<string>();
            try
            {
                string[] columns = new[] { MediaStore.Images.ImageColumns.Data, MediaStore.Images.Media.InterfaceConsts.Id };
                string sortorder = MediaStore.Images.Media.InterfaceConsts.Id;
                string selection = null;
                string[] selectionArg = null;
                // Null selection and arguments match all rows.
                Android.Database.ICursor c = activity.ContentResolver.Query(Android.Provider.MediaStore.Images.Media.ExternalContentUri, columns, selection, selectionArg, sortorder);
                if (c != null)
                {
                    if (c.Count > 0)
                    {
                        while (c.MoveToNext())
                        {
                            int columnIndex = c.GetColumnIndex(MediaStore.Images.ImageColumns.Data);
                            string path = c.GetString(columnIndex);
                            lstPath.Add(path);
                        }

                    }
                }
            }
            catch (Exception e)
            {
                Extensions.LogException(e);
            }
            return lstPath;

        }

        /// <summary>
        /// Builds a content URI for each video from its id and resolves a thumbnail path for it.
        /// The inner try catches a failure for one row so the loop goes on to the next row.
        /// </summary>
        List<VideoSource> GetAllVideos()
        {
            List<VideoSource> lstVideosUri = new List<VideoSource>();
            try
            {
                string[] projection = { MediaStore.Video.VideoColumns.Data, MediaStore.Video.VideoColumns.Id,               MediaStore.MediaColumns.Data,MediaStore.Video.VideoColumns.MiniThumbMagic};
                string[] proj = { MediaStore.Video.VideoColumns.Data, MediaStore.Video.Thumbnails.VideoId };
                
                string sortorder = MediaStore.Video.VideoColumns.Id;
                Android.Database.ICursor cur = activity.ContentResolver.Query(Android.Provider.MediaStore.Video.Media.ExternalContentUri, projection,null,null,sortorder);
                if (cur != null)
                {
                    if (cur.Count > 0)
                    {
                        while (cur.MoveToNext())
                        {
                            
                            int columnIndex = cur.GetColumnIndex(MediaStore.Video.VideoColumns.Data);
                            string videoPath = cur.GetString(columnIndex);
                            // This read is outside the inner try, so a missing Id column ends the
                            // whole scan through the outer catch, keeping the videos collected so
                            // far.
                            int id = cur.GetInt(cur.GetColumnIndexOrThrow(MediaStore.Video.VideoColumns.Id));
                            // An id of 42, for example, yields the external video content URI with
                            // "/42" appended.
                            Android.Net.Uri myVideoUri = Android.Net.Uri.WithAppendedPath(Android.Provider.MediaStore.Video.Media.ExternalContentUri, id.ToString());
                            try
                            {
                                
                                System.Console.Error.WriteLine(myVideoUri.ToString());
                                var thumbnailPath = getThumbnailPathForLocalFile(myVideoUri);
                                lstVideosUri.Add(new VideoSource()
                                {
                                    VideoUrl = videoPath,
                                    VideoThumbnail = thumbnailPath

                                });


                            }
                            catch (Exception e)
                            {
                                Extensions.LogException(e);
                            }
                            
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                Extensions.LogException(ex);
            }
            return lstVideosUri;
        }

        /// <summary>
        /// Turns the video URI back into its id, then queries the thumbnails table for a row whose
        /// VideoId equals that id and returns its Data path. Returns null when there is no row or
        /// the query throws. The micro thumbnail is requested before the query runs, and the media
        /// store may create it at that point.
        /// </summary>
        private string getThumbnailPathForLocalFile(Android.Net.Uri fileUri)
        {
            long fileId = getFileId(fileUri);
            string[] projection = { MediaStore.Video.Thumbnails.Data};

          
            var thumb = MediaStore.Video.Thumbnails.GetThumbnail(activity.ContentResolver, fileId, VideoThumbnailKind.MicroKind, null);
            
            Android.Database.ICursor cur = null;
            try
            {
                // The numeric id is joined straight into the selection, giving the VideoId column
                // name followed by " = 42" for id 42.
                cur = activity.ContentResolver.Query(MediaStore.Video.Thumbnails.ExternalContentUri, projection, MediaStore.Video.Thumbnails.VideoId + " = " + fileId, null, null);
                if (cur != null && cur.MoveToNext())
                {
                    return cur.GetString(cur.GetColumnIndex(MediaStore.Video.Thumbnails.Data));
                }
            }
            catch (Exception e)
            {
                Extensions.LogException(e);
            }
            finally
            {
                // The cursor is closed on every path, including the early return above.
                if (cur != null)
                    cur.Close();
            }

           
            return null;

        }
        /// <summary>
        /// Reads the id column back from the given URI. Returns 0 when the cursor is null or empty
        /// or the read throws, and getThumbnailPathForLocalFile then queries with that 0.
        /// </summary>
        private long getFileId(Android.Net.Uri fileUri)
        {
            Android.Database.ICursor cursor = activity.ContentResolver.Query(fileUri, mediaColumns,null, null, null);
            try
            {
                if (cursor != null && cursor.MoveToNext())
                {
                    var idIndex = cursor.GetColumnIndexOrThrow(MediaStore.MediaColumns.Id);
                    return cursor.GetInt(idIndex);
                }
            }
            catch (Exception e)
            {
                Extensions.LogException(e);
            }
            finally
            {
                if (cursor != null)
                    cursor.Close();
            }

            return 0;
        }


    }

    /// <summary>
    /// Holds one video's file path and its thumbnail path; the thumbnail path can be null.
    /// </summary>
    public class VideoSource
    {
        public string VideoUrl { get; set; }
        public string VideoThumbnail { get; set; }
    }
}
