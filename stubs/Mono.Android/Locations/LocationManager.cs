// Stand-in for Android.Locations of Mono.Android. The Syretia head imports the namespace and calls
// nothing of it (the location settings are checked through Android.Gms.Location); its location
// manager stands for it here.
namespace Android.Locations
{
    public class LocationManager
    {
        LocationManager()
        {
        }
    }
}
