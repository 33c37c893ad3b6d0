// Stand-in for Xamarin.Forms.Forms of Xamarin.Forms.Platform.Android (the Android start-up of
// Xamarin.Forms). There is no Android here, so Init readies Xamarin.Forms core to run with no
// renderer: platform services, device info, system resources, and a screen that marks pages shown.
using System;
using System.Collections.Generic;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        static readonly object s_gate = new object();
        static readonly List<Uri> s_openedUris = new List<Uri>();

        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// Called by the Android heads as Forms.Init(this, bundle). The activity and the bundle are
        /// not used here; tests call Init(null, null). A second call changes nothing.
        /// </summary>
        public static void Init(object activity, object bundle)
        {
            lock (s_gate)
            {
                if (IsInitialized)
                    return;

                Device.PlatformServices = new HeadlessPlatformServices();
                Device.Info = new HeadlessDeviceInfo();
                Device.SetIdiom(TargetIdiom.Phone);
                Device.SetFlowDirection(FlowDirection.LeftToRight);

                // Application's constructor asks for the system resources; the provider also
                // attaches the screen to that application (see HeadlessSystemResourcesProvider).
                DependencyService.Register<ISystemResourcesProvider, HeadlessSystemResourcesProvider>();

                IsInitialized = true;
            }
        }

        /// <summary>Addresses passed to Device.OpenUri, in order; they go to the application's context as VIEW intents.</summary>
        public static IReadOnlyList<Uri> OpenedUris
        {
            get { lock (s_openedUris) return s_openedUris.ToArray(); }
        }

        /// <summary>Raised when Application.Quit asks the platform to end the app.</summary>
        public static event EventHandler QuitRequested;

        internal static void RecordOpenedUri(Uri uri)
        {
            lock (s_openedUris)
                s_openedUris.Add(uri);
        }

        internal static void RaiseQuitRequested()
        {
            QuitRequested?.Invoke(null, EventArgs.Empty);
        }
    }
}
