// Stand-in for Android.App.Application of Mono.Android: the app's process-wide context. There is
// one application per process, as on Android. The host attaches it with the package's name and
// version; from then on every Context of the process reads its folders from it (see Context). The
// activities tell the application of their life cycle, and it tells the callbacks registered with
// it, as on Android.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Runtime;

namespace Android.App
{
    public class Application : Content.Context
    {
        const string DataVariable = "ANDROID_HOST_DATA";

        static Application s_current;

        readonly List<IActivityLifecycleCallbacks> _callbacks = new List<IActivityLifecycleCallbacks>();

        public Application()
        {
        }

        /// <summary>
        /// The constructor with which Xamarin.Android makes the managed object of the Java
        /// application; there is no Java object here, so the handle is not used.
        /// </summary>
        public Application(IntPtr javaReference, JniHandleOwnership transfer)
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

        /// <summary>Android does not call this on a device; neither does the host.</summary>
        public virtual void OnTerminate()
        {
        }

        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback)
        {
            lock (_callbacks)
                _callbacks.Add(callback);
        }

        public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback)
        {
            lock (_callbacks)
                _callbacks.Remove(callback);
        }

        internal void DispatchActivityCreated(Activity activity, OS.Bundle savedInstanceState)
        {
            foreach (IActivityLifecycleCallbacks callback in Callbacks())
                callback.OnActivityCreated(activity, savedInstanceState);
        }

        internal void DispatchActivityStarted(Activity activity)
        {
            foreach (IActivityLifecycleCallbacks callback in Callbacks())
                callback.OnActivityStarted(activity);
        }

        IActivityLifecycleCallbacks[] Callbacks()
        {
            lock (_callbacks)
                return _callbacks.ToArray();
        }

        public interface IActivityLifecycleCallbacks
        {
            void OnActivityCreated(Activity activity, OS.Bundle savedInstanceState);

            void OnActivityDestroyed(Activity activity);

            void OnActivityPaused(Activity activity);

            void OnActivityResumed(Activity activity);

            void OnActivitySaveInstanceState(Activity activity, OS.Bundle outState);

            void OnActivityStarted(Activity activity);

            void OnActivityStopped(Activity activity);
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
