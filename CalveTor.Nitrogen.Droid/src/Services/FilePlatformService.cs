/*
 * Resolves each file operation to a full path by joining the name to the folder that GetFolder
 * picks for the location, then calls System.IO on that path. Writes go through GetPathForWriting,
 * while reads and checks use GetPath and create nothing. XML uses XmlSerializer for the static
 * type T. Some async variants only wrap the synchronous code in Task.Run or Task.FromResult. The
 * class holds no state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Android.App;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts;

namespace CalveTor.Nitrogen.Droid.Services
{
    /// <summary>
    /// Files on the device. Each storage location is a folder of the app: ApplicationData its
    /// files folder, ApplicationCache its cache folder, Temporary the temporary folder, UserContent
    /// its folder on external storage and PictureData the Pictures folder there. Absolute names are
    /// used as given. Folders are made as files are written into them.
    /// </summary>
    public class FilePlatformService : IFileService
    {
        /// <summary>
        /// Path.Combine returns the name alone when the folder is empty (Absolute) or the name is
        /// rooted, which is how absolute names pass through. For example, ApplicationData with
        /// "Workflow/a.xml" gives "&lt;files folder&gt;/Workflow/a.xml".
        /// </summary>
        public string GetPath(string fileName, StorageLocation location = StorageLocation.ApplicationData)
        {
            return Path.Combine(GetFolder(location), fileName);
        }

        public string ReadAllText(string fileName, StorageLocation location = StorageLocation.ApplicationData)
        {
            return File.ReadAllText(GetPath(fileName, location));
        }

        public void WriteAllText(string fileName, string data, StorageLocation location = StorageLocation.ApplicationData)
        {
            // GetPathForWriting creates the subfolder first; without that, a name inside a new
            // folder would throw DirectoryNotFoundException.
            File.WriteAllText(GetPathForWriting(fileName, location), data);
        }

        public Task WriteAllTextAsync(string fileName, string data, StorageLocation location = StorageLocation.ApplicationData)
        {
            return File.WriteAllTextAsync(GetPathForWriting(fileName, location), data);
        }

        public void Delete(string fileName, StorageLocation location = StorageLocation.ApplicationData)
        {
            var path = GetPath(fileName, location);
            // The existence check turns deleting a missing file, or one in a missing folder, into
            // a no-op instead of an exception.
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        public bool FileExists(string fileName, StorageLocation location = StorageLocation.ApplicationData)
        {
            return File.Exists(GetPath(fileName, location));
        }

        public void SerializeToXmlFile<T>(string fileName, T data, StorageLocation location = StorageLocation.ApplicationData)
        {
            // File.Create truncates an existing file, so a shorter new document leaves none of the
            // old content behind.
            using (var stream = File.Create(GetPathForWriting(fileName, location)))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, data);
            }
        }

        public Task SerializeToXmlFileAsync<T>(string fileName, T data, StorageLocation location = StorageLocation.ApplicationData)
        {
            // Runs the synchronous serializer on the thread pool; its exceptions surface when the
            // returned task is awaited.
            return Task.Run(() => SerializeToXmlFile(fileName, data, location));
        }

        /// <summary>
        /// The default of T when there is no such file.
        /// </summary>
        public T DeserializeFromFile<T>(string fileName, StorageLocation location = StorageLocation.ApplicationData)
        {
            var path = GetPath(fileName, location);
            if (!File.Exists(path))
            {
                // This is null for a reference type and zero for a value type, so a caller cannot
                // tell a missing file from a stored default.
                return default(T);
            }

            using (var stream = File.OpenRead(path))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }

        /// <summary>
        /// The app's assets; none are in this build, so the asset is not found.
        /// </summary>
        public Task<Stream> GetResourceFileStream(string fileName)
        {
            // Returns a faulted task rather than throwing, so the FileNotFoundException appears
            // when the task is awaited, not at the call.
            return Task.FromException<Stream>(new FileNotFoundException("No such asset.", fileName));
        }

        public Task<Stream> ReadAsStreamAsync(string fileName, StorageLocation location = StorageLocation.ApplicationData)
        {
            // ReadAsStream runs before the task is made, so a missing file throws at the call, not
            // on await. The caller owns the returned stream and must dispose it.
            return Task.FromResult(ReadAsStream(fileName, location));
        }

        public Task<ICollection<string>> FindFilesAsync(string pattern, StorageLocation location = StorageLocation.ApplicationData)
        {
            return Task.Run(() => FindFiles(pattern, location));
        }

        /// <summary>
        /// The names, without their folder, of the files that match the pattern's last part in the
        /// pattern's folder ("Workflow/*" lists the folder Workflow).
        /// </summary>
        public ICollection<string> FindFiles(string pattern, StorageLocation location = StorageLocation.ApplicationData)
        {
            var fullPattern = GetPath(pattern, location);
            var folder = Path.GetDirectoryName(fullPattern);
            if (!Directory.Exists(folder))
            {
                return new List<string>();
            }

            return Directory.GetFiles(folder, Path.GetFileName(fullPattern)).Select(Path.GetFileName).ToList();
        }

        /// <summary>
        /// Writes the whole stream, from its start.
        /// </summary>
        public void WriteImageStream(string fileName, Stream data, StorageLocation location = StorageLocation.ApplicationData)
        {
            // Rewinding requires a seekable source stream. The source is left open for the caller.
            data.Position = 0;
            using (var file = File.Create(GetPathForWriting(fileName, location)))
            {
                data.CopyTo(file);
            }
        }

        public async Task WriteImageStreamAsync(string fileName, Stream data, StorageLocation location = StorageLocation.ApplicationData)
        {
            data.Position = 0;
            using (var file = File.Create(GetPathForWriting(fileName, location)))
            {
                await data.CopyToAsync(file).ConfigureAwait(false);
            }
        }

        public Stream ReadAsStream(string fileName, StorageLocation location = StorageLocation.ApplicationData)
        {
            return File.OpenRead(GetPath(fileName, location));
        }

        public DateTimeOffset? GetLastModifiedDate(string fileName, StorageLocation location = StorageLocation.ApplicationData)
        {
            var path = GetPath(fileName, location);
            if (!File.Exists(path))
            {
                return null;
            }

            // GetLastWriteTimeUtc returns a UTC DateTime, so the resulting offset is zero.
            return new DateTimeOffset(File.GetLastWriteTimeUtc(path));
        }

        public void EnsureDirectoryExist(string directory)
        {
            // The directory is used as given, not joined to a location. CreateDirectory also makes
            // missing parents and does nothing when the directory exists.
            Directory.CreateDirectory(directory);
        }

        /// <summary>
        /// A file already at the destination is replaced, as a re-taken photo replaces the one
        /// before it.
        /// </summary>
        public void Move(string sourcePath, string destinationPath)
        {
            // Both arguments are full paths, not names within a location. The destination folder
            // is created first so the move cannot fail on a missing folder.
            Directory.CreateDirectory(Path.GetDirectoryName(destinationPath));
            File.Move(sourcePath, destinationPath, overwrite: true);
        }

        private string GetPathForWriting(string fileName, StorageLocation location)
        {
            // CreateDirectory does nothing when the folder already exists, so every write method
            // can call this without checking first.
            var path = GetPath(fileName, location);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            return path;
        }

        private static string GetFolder(StorageLocation location)
        {
            var context = Application.Context;
            // The folder is looked up on each call. An enum value not listed here throws
            // ArgumentOutOfRangeException.
            switch (location)
            {
                case StorageLocation.Absolute:
                    return string.Empty;
                case StorageLocation.UserContent:
                    return context.GetExternalFilesDir(null).AbsolutePath;
                case StorageLocation.ApplicationData:
                    return context.FilesDir.AbsolutePath;
                case StorageLocation.ApplicationCache:
                    return context.CacheDir.AbsolutePath;
                case StorageLocation.Temporary:
                    return Path.GetTempPath();
                case StorageLocation.PictureData:
                    return context.GetExternalFilesDir(Android.OS.Environment.DirectoryPictures).AbsolutePath;
                default:
                    throw new ArgumentOutOfRangeException(nameof(location), location, null);
            }
        }
    }
}
