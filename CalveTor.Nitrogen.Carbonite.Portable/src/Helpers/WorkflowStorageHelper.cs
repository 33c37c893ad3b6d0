/*
 * Builds the names and paths for workflow images, thumbnails and workflow data files, all under
 * application data storage. It also reads, writes and deletes those files through the file and
 * image services resolved from the container. Taking a picture depends on the shared
 * CurrentWorkflowId, which picks small photos for listed workflows. Thumbnails live beside their
 * originals, with "_thumbnail" inserted before the extension. Reads and deletes log failures
 * instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using CalveTor.Nitrogen.Camera.Dtos;
using CalveTor.Nitrogen.Camera.Services;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Diagnostic;

namespace CalveTor.Nitrogen.Carbonite.Portable.Helpers
{
    static class WorkflowStorageHelper
    {
        public const string WorkflowDirectory = "Workflow";
        public const string MissingWorkflowDataDirectory = "MissingWorkflowData";

        public const string PhotoThumbnailPostfix = "_thumbnail";


        /// <summary>
        /// Creates both storage directories if they are absent. Call it before saving anything
        /// under them.
        /// </summary>
        public static void EnsureWorkflowRelatedDirectoryExist()
        {
            var fileService = Container.Current.Resolve<IFileService>();
            var workflowStorageLocation = fileService.GetPath(WorkflowDirectory, StorageLocation.ApplicationData);
            fileService.EnsureDirectoryExist(workflowStorageLocation);

            var missingWorkflowDataStorageLocation = fileService.GetPath(MissingWorkflowDataDirectory, StorageLocation.ApplicationData);
            fileService.EnsureDirectoryExist(missingWorkflowDataStorageLocation);
        }

        /// <summary>
        /// Inserts the postfix before the last dot. For example, "/x/a_b.jpg" becomes
        /// "/x/a_b_thumbnail.jpg". A path with no dot gives an index of -1, which makes Insert
        /// throw.
        /// </summary>
        public static string GetThumbnailPath(string absolutePathToImage)
        {
            var index = absolutePathToImage.LastIndexOf(".", StringComparison.Ordinal);
            var path = absolutePathToImage.Insert(index, PhotoThumbnailPostfix);
            return path;
        }

        /// <summary>
        /// For example, instance id A and image id B give "A_B.jpg". Every file for one instance
        /// therefore shares the "A_" prefix.
        /// </summary>
        public static string GetFileName(Guid workflowInstanceId, Guid imageId, string extension = "jpg")
        {
            return $"{GetFilenamePrefix(workflowInstanceId)}{imageId}.{extension}";
        }

        public static string GetFilenamePrefix(Guid workflowInstanceId)
        {
            return $"{workflowInstanceId}_";
        }

        /// <summary>
        /// Resolves the file name directly in application data, without the Workflow directory that
        /// the overload below adds.
        /// </summary>
        public static string GetFullPathToFile(Guid workflowInstanceId, Guid imageId, string extension = "jpg")
        {
            return Container.Current.Resolve<IFileService>().GetPath(GetFileName(workflowInstanceId, imageId, extension), StorageLocation.ApplicationData);
        }

        /// <summary>
        /// Places the file inside the Workflow directory.
        /// </summary>
        public static string GetFullPathToFile(Guid workflowInstanceId, string filename)
        {
            return Container.Current.Resolve<IFileService>().GetPath($"{WorkflowDirectory}/{filename}", StorageLocation.ApplicationData);
        }


        /// <summary>
        /// Returns an empty array when the path is blank, when the service returns no stream, or
        /// when reading throws. In the last case the exception is logged with the path.
        /// </summary>
        public static byte[] GetImageBytes(string absolutePathToImage)
        {
            if (string.IsNullOrWhiteSpace(absolutePathToImage))
            {
                return new byte[0];
            }

            var bytes = new byte[0];
            try
            {
                using (var ms = new MemoryStream())
                {
                    using (var stream = Container.Current.Resolve<IFileService>().ReadAsStream(absolutePathToImage, StorageLocation.Absolute))
                    {
                        if (stream != null)
                        {
                            stream.CopyTo(ms);
                            bytes = ms.ToArray();
                        }
                    }
                }
                return bytes;
            }
            catch (Exception ex)
            {
                Logger.LogException(absolutePathToImage, ex, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
                return bytes;
            }
        }


        /// <summary>
        /// Resizes the image to fit within the given bounds and writes the result beside the
        /// original under the thumbnail name. It returns the same resized bytes, so the caller does
        /// not need to read the file back.
        /// </summary>
        public static byte[] GenerateAndSaveThumbnail(string absolutePathToImage, int maxWidth = 300, int maxHeight = 300)
        {
            byte[] thumbnailData;

            using (var stream = Container.Current.Resolve<IImageService>().GetResizeImageStream(absolutePathToImage, maxWidth, maxHeight))
            {
                Container.Current.Resolve<IFileService>().WriteImageStream(GetThumbnailPath(absolutePathToImage), stream, StorageLocation.Absolute);
                thumbnailData = stream.ToArray();
            }

            return thumbnailData;
        }


        /// <summary>
        /// Rewinds the stream after writing so the caller can read it again from the start.
        /// </summary>
        public static void SaveToFile(string path, Stream stream)
        {
            Container.Current.Resolve<IFileService>().WriteImageStream(path, stream, StorageLocation.Absolute);
            stream.Position = 0;
        }

        /// <summary>
        /// Names the file after the instance id itself, inside the Workflow directory.
        /// </summary>
        public static void SaveWorkflowDataToFile(Guid workflowInstanceId, string data)
        {
            var fileService = Container.Current.Resolve<IFileService>();
            var path = GetFullPathToFile(workflowInstanceId, workflowInstanceId.ToString());
            fileService.WriteAllText(path, data, StorageLocation.Absolute);
        }



        /// <summary>
        /// Shared state read by TakePicture to decide on small photos. Whoever starts or changes a
        /// workflow must set it.
        /// </summary>
        public static Guid? CurrentWorkflowId { get; set; }

        public static string CurrentWorkflowName { get; set; }

        /// <summary>
        /// Builds a new two-entry map on every read. Lookups are by workflow id, and the names are
        /// labels only.
        /// </summary>
        public static Dictionary<Guid, string> WorkflowsThatShouldUseSmallPhotos
        {
            get
            {
                return new Dictionary<Guid, string>
                {
                    { new Guid("c32e25dd-92f2-48fb-bb4a-f54b534a0d9f"), "Stock In" },
                    { new Guid("467f8d2d-0557-42a2-983a-cb87b06cc044"), "Release" }
                };
            }
        }

        /// <summary>
        /// Saves into the Workflow directory under the given file name, with the description as the
        /// caption. ConfigureAwait(false) means code after the await may not resume on the UI
        /// thread.
        /// </summary>
        public static async Task<CameraResult> TakePicture(Guid workflowInstanceId, string fileName, string dataItemDescription, bool useCustomCamera = false)
        {
            var cameraInput = new CustomCameraData
            {
                SaveOptions = new CameraPhotoSaveOptions
                {
                    Directory = WorkflowDirectory,
                    Filename = fileName
                },
                Caption = dataItemDescription,
                UseCustomCamera = useCustomCamera
            };
            if (CurrentWorkflowId != null)
            {
                if (WorkflowsThatShouldUseSmallPhotos.ContainsKey(CurrentWorkflowId.Value))
                {
                    cameraInput.UseSmallPhotos = true;
                }
            }
            var result = await Container.Current.Resolve<ICameraService>().TakePicture(cameraInput).ConfigureAwait(false);
            return result;
        }
        /// <summary>
        /// Returns an empty array when no thumbnail exists, because the null path falls through to
        /// GetImageBytes.
        /// </summary>
        public static byte[] GetThumbnailData(string pathToOriginalImage)
        {
            return GetImageBytes(GetThumbnailPathIfFileExist(pathToOriginalImage));
        }

        public static string GetThumbnailPathIfFileExist(string pathToOriginalImage)
        {
            var pathToPotentialThumbnail = GetThumbnailPath(pathToOriginalImage);
            if (Container.Current.Resolve<IFileService>().FileExists(pathToPotentialThumbnail, StorageLocation.Absolute))
            {
                return pathToPotentialThumbnail;
            }
            return null;
        }
        /// <summary>
        /// Deletes the image first, then its thumbnail if one exists. Each deletion logs its own
        /// failure, so a failed image delete still lets the thumbnail be tried. The outer catch
        /// covers service resolution and the existence check.
        /// </summary>
        public static void DeleteImageAndThumbnail(string imagePath)
        {
            try
            {
                var fileService = Container.Current.Resolve<IFileService>();
                if (!string.IsNullOrEmpty(imagePath))
                {
                    DeleteFile(fileService, imagePath);

                    string pathToPotentialThumbnail = GetThumbnailPathIfFileExist(imagePath);
                    if (!string.IsNullOrWhiteSpace(pathToPotentialThumbnail))
                    {
                        DeleteFile(fileService, pathToPotentialThumbnail);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
            }
        }

        /// <summary>
        /// Catches and logs the error with its path, so one failed delete does not stop the caller.
        /// </summary>
        private static void DeleteFile(IFileService fileService, string path)
        {
            try
            {
                fileService.Delete(path, StorageLocation.Absolute);
            }
            catch (Exception ex)
            {
                Logger.LogException(path, ex, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
            }
        }
    }
}
