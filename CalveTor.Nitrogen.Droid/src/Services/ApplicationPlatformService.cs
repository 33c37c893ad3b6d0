using Android.App;
using Android.Content;
using Android.Content.PM;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Droid.ExtensionMethods;

namespace CalveTor.Nitrogen.Droid.Services
{
    /// <summary>
    /// The installed app: its version, and its page in the store.
    /// </summary>
    public class ApplicationPlatformService : IApplicationPlatformService
    {
        public string GetVersionNumber()
        {
            var context = Application.Context;
            return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
        }

        /// <summary>
        /// Opens the store's page from the app's start-up activity.
        /// </summary>
        public bool OpenStorefront(string storeUrl)
        {
            ActivityExtensionMethods.StartupActivity.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(storeUrl)));
            return true;
        }
    }
}
