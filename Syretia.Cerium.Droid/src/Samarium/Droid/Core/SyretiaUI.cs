/*
 * Sets up the Android UI layer. Init first initializes the popup plugin and the base UI system. It
 * then stores screen metrics in density-independent units on the shared instance. Last, it keeps
 * the activity for later use. The message-driven overrides add window flags to that stored
 * activity, so Init must run before either override is reached.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Syretia.Samarium.Messaging.Messages;
using GalaSoft.MvvmLight.Messaging;
using Rg.Plugins.Popup;

namespace Syretia.Samarium.Droid.Core
{
    public class SyretiaUI : SyretiaUISystem
    {
        static Activity CurrentActivity;

        public static void Init(Context context, Bundle bundle)
        {
            InitializePlugins(context, bundle);
            Initialize();
            // Divides each pixel size by Density to get density-independent units. For example, a
            // 1080 px width at density 2.75 becomes about 392.7.
            var displayMetrics = context.Resources.DisplayMetrics;
            var resources = context.Resources;
            // GetIdentifier returns 0 when the resource is absent, which is why the heights below
            // fall back to 0.
            int statusBarIndex = resources.GetIdentifier("status_bar_height", "dimen", "android");
            int navBarIndex = resources.GetIdentifier("navigation_bar_height", "dimen", "android");
            var usableUI = instance;
            usableUI.screenDensity = displayMetrics.Density;
            usableUI.screenHeight = displayMetrics.HeightPixels / usableUI.screenDensity;
            usableUI.screenWidth = displayMetrics.WidthPixels / usableUI.screenDensity;
            usableUI.statusbarHeight = statusBarIndex > 0 ? resources.GetDimensionPixelSize(statusBarIndex) / usableUI.screenDensity : 0;
            usableUI.navbarHeight = navBarIndex > 0 ? resources.GetDimensionPixelSize(navBarIndex) / usableUI.screenDensity : 0;
            ((Activity)context).Window.AddFlags(WindowManagerFlags.Fullscreen);
            // The context must be an Activity, because both this cast and the flag call above rely
            // on it.
            CurrentActivity = (Activity)context;
        }

        private static void InitializePlugins(Context context, Bundle bundle)
        {
            Popup.Init(context, bundle);
        }

        /// <summary>
        /// Runs the base handling first, then turns on drawing of system bar backgrounds. It throws
        /// if CurrentActivity was never set by Init.
        /// </summary>
        protected override void UpdateScreenUsableArea(StartWorkFlowMessage message)
        {
            base.UpdateScreenUsableArea(message);
            CurrentActivity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
        }

        /// <summary>
        /// Adds the translucent status flag after the base update. Neither override clears a flag,
        /// so flags only accumulate.
        /// </summary>
        protected override void UpdateScreenUsableArea(WorkflowCompletedMessage message)
        {
            base.UpdateScreenUsableArea(message);
            CurrentActivity.Window.AddFlags(WindowManagerFlags.TranslucentStatus);
        }
    }
}
