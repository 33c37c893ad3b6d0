using Android.Content;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Droid.ExtensionMethods;

namespace CalveTor.Nitrogen.Droid.Services
{
    /// <summary>
    /// Opens the dialler with the number, from the app's start-up activity.
    /// </summary>
    public class PhonePlatformService : IPhonePlatformService
    {
        public void Dial(string number)
        {
            ActivityExtensionMethods.StartupActivity.StartActivity(new Intent(Intent.ActionDial, Android.Net.Uri.Parse("tel:" + number)));
        }
    }
}
