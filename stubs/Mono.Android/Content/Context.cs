// Stand-in for Android.Content.Context of Mono.Android: the app's access to its package and its
// storage. The device's storage is a folder on this machine (Application.DataRoot), laid out as on
// Android: data/<package>/files and data/<package>/cache for the app's internal storage, and
// sdcard/Android/data/<package>/files for its external files. Folders are made when asked for.
// Every context reads the one set of resources (see Resources).
using System;
using System.IO;
using Android.App;
using Android.Content.PM;

namespace Android.Content
{
    public abstract class Context
    {
        public virtual string PackageName => Application.PackageNameOf;

        public virtual Java.IO.File FilesDir => Folder("data", PackageName, "files");

        public virtual Java.IO.File CacheDir => Folder("data", PackageName, "cache");

        public virtual PackageManager PackageManager { get; } = new PackageManager();

        public virtual Res.Resources Resources => Res.Resources.Current;

        /// <summary>The app's folder on external storage for files of the given type (null: its root).</summary>
        public virtual Java.IO.File GetExternalFilesDir(string type)
        {
            return type == null
                ? Folder("sdcard", "Android", "data", PackageName, "files")
                : Folder("sdcard", "Android", "data", PackageName, "files", type);
        }

        /// <summary>
        /// No other app is here to take the intent; the device log tells what was asked for, and
        /// the host (the system) shows it on the screen.
        /// </summary>
        public virtual void StartActivity(Intent intent)
        {
            Console.Error.WriteLine($"[Android] StartActivity: {intent?.Action} {intent?.Data}");
            ActivityRequested?.Invoke(intent);
        }

        /// <summary>An intent the app hands to the system (StartActivity), for the host.</summary>
        internal static event Action<Intent> ActivityRequested;

        static Java.IO.File Folder(params string[] parts)
        {
            if (Application.DataRoot == null)
                throw new InvalidOperationException("The application has not been started.");
            string path = Path.Combine(Application.DataRoot, Path.Combine(parts));
            Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }
    }
}
