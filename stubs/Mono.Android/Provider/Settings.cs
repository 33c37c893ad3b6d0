// Stand-in for Android.Provider.Settings of Mono.Android: the actions that open the system's
// settings screens.
namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";
    }
}
