// Stand-in for Plugin.Media (CrossMedia) and Plugin.Media.Abstractions (IMedia, MediaFile,
// StoreCameraMediaOptions, PhotoSize) of the Xam.Plugin.Media package. There is no camera here:
// whoever plays the device says whether one is there by setting IsCameraAvailable, and what it
// sees by naming an image file in PLUGIN_MEDIA_PHOTO. Taking a photo copies that file to where the
// package puts photos on Android: the app's external Pictures folder, then Directory and Name. With
// no file named, the person is taken to have cancelled (null). The photo keeps its size.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public interface IMedia
    {
        bool IsCameraAvailable { get; }

        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
    }

    public enum PhotoSize
    {
        Full,
        Small,
    }

    public class StoreCameraMediaOptions
    {
        public string Directory { get; set; }

        public string Name { get; set; }

        public PhotoSize PhotoSize { get; set; }
    }

    public sealed class MediaFile : IDisposable
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public void Dispose()
        {
        }
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        private static readonly Lazy<MediaImplementation> Implementation = new Lazy<MediaImplementation>(() => new MediaImplementation());

        public static IMedia Current => Implementation.Value;
    }

    public class MediaImplementation : IMedia
    {
        public const string PhotoVariable = "PLUGIN_MEDIA_PHOTO";

        public bool IsCameraAvailable { get; set; } = true;

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            string source = Environment.GetEnvironmentVariable(PhotoVariable);
            if (string.IsNullOrEmpty(source))
                return Task.FromResult<MediaFile>(null);

            string pictures = Android.App.Application.Context.GetExternalFilesDir(Android.OS.Environment.DirectoryPictures).AbsolutePath;
            string name = string.IsNullOrEmpty(options?.Name) ? $"IMG_{DateTime.Now:yyyyMMdd_HHmmss}.jpg" : options.Name;
            string path = Path.Combine(pictures, options?.Directory ?? string.Empty, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.Copy(source, path, true);
            return Task.FromResult(new MediaFile(path));
        }
    }
}
