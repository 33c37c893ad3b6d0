using Android.App;

namespace CalveTor.Nitrogen.Droid.ExtensionMethods
{
    public static class ActivityExtensionMethods
    {
        /// <summary>
        /// The activity that the app starts with, from which the platform services open other
        /// apps (the store front, the dialler).
        /// </summary>
        internal static Activity StartupActivity { get; private set; }

        /// <summary>
        /// Called first in the activity's OnCreate: the activity becomes the one the platform
        /// services open other apps from.
        /// </summary>
        public static void StartupInit(this Activity activity)
        {
            StartupActivity = activity;
        }
    }
}
