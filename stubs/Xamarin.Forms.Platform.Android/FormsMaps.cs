// Stand-in for Xamarin.FormsMaps of the Xamarin.Forms.Maps package (its Android assembly): the
// start-up call of the maps, made by the activity with itself and its saved state. There are no
// Google Play services to ready here; the maps are ready once it is called.
using Android.App;
using Android.OS;

namespace Xamarin
{
    public static class FormsMaps
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(Activity activity, Bundle bundle)
        {
            IsInitialized = true;
        }
    }
}
