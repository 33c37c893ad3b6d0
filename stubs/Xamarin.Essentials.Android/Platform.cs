// Stand-in for Xamarin.Essentials.Platform of the Xamarin.Essentials package (its Android build):
// where the activity hands on Android's answers to permission requests. The served netstandard
// build's permission requests do not wait for an answer, so there is none to hand on to.
using Android.Content.PM;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }
    }
}
