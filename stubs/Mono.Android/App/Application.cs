// Stand-in for Android.App.Application of Mono.Android: the app's process-wide context. There is
// one application per process, as on Android. The host attaches it with the package's name and
// version; from then on every Context of the process reads its folders from it (see Context).
using System;
using System.IO;

namespace Android.App
{
    public class Application : Content.Context
    {
        const string DataVariable = "ANDROID_HOST_DATA";

        static Application s_current;

        public Application()
        {
        }

        /// <summary>The application's context (the attached application).</summary>
        public static Content.Context Context => s_current;

        internal static string PackageNameOf { get; private set; }

        internal static string VersionNameOf { get; private set; }

        /// <summary>
        /// Where the device's storage is: ANDROID_HOST_DATA, else ~/.android-host.
        /// </summary>
        internal static string DataRoot { get; private set; }

        public virtual void OnCreate()
        {
        }

        /// <summary>
        /// What the Android system does when it starts the app's process: the application becomes
        /// the process's context, and, as on Android, the app's files folder is its home and its
        /// documents folder (SpecialFolder.Personal), and its cache folder holds temporary files.
        /// </summary>
        internal static void Attach(Application application, string packageName, string versionName)
        {
            DataRoot = Environment.GetEnvironmentVariable(DataVariable);
            if (string.IsNullOrEmpty(DataRoot))
                DataRoot = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".android-host");
            PackageNameOf = packageName;
            VersionNameOf = versionName;
            s_current = application;

            Environment.SetEnvironmentVariable("HOME", application.FilesDir.AbsolutePath);
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", application.FilesDir.AbsolutePath);
            Environment.SetEnvironmentVariable("TMPDIR", application.CacheDir.AbsolutePath);
        }
    }
}
