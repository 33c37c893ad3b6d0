using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Droid.Services;
using CalveTor.Nitrogen.Sqlite.Common;
using CalveTor.Nitrogen.Sqlite.Droid;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Droid
{
    /// <summary>
    /// Registers the Android services of the framework. A head calls InitDBService before the
    /// settings blob is stored, and Init after the common composition root.
    /// </summary>
    public static class CompositionRoot
    {
        /// <summary>
        /// The SQLite database service, over the app's files folder.
        /// </summary>
        public static void InitDBService()
        {
            DependencyService.Register<IDatabasePlatformService, DatabasePlatformService>();
            Container.Current.RegisterOnce<IDatabaseService, DatabaseService>();
        }

        /// <summary>
        /// The file, hardware, image, download and barcode services of the device.
        /// </summary>
        public static void Init()
        {
            Container.Current.RegisterOnce<IFileService, FilePlatformService>();
            Container.Current.RegisterOnce<IHardwareService, HardwarePlatformService>();
            Container.Current.RegisterOnce<IImageService, ImagePlatformService>();
            Container.Current.RegisterOnce<IWebDownloader, WebDownloaderPlatformService>();
            DependencyService.Register<IBarcodePlatformService, BarcodePlatformService>();
        }
    }
}
