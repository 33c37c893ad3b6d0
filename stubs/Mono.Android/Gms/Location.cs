// Stand-in for Android.Gms.Location of the Google Play services binding
// (Xamarin.GooglePlayServices.Location), for the location settings check. The device's location
// is on (the geolocator stand-in reports a position), so every location request is satisfied and
// the check answers Success.
using Android.Gms.Common.Apis;

namespace Android.Gms.Location
{
    public static class LocationServices
    {
        public static Api API { get; } = new Api();

        public static ISettingsApi SettingsApi { get; } = new LocationSettingsApi();

        sealed class LocationSettingsApi : ISettingsApi
        {
            public PendingResult CheckLocationSettings(GoogleApiClient client, LocationSettingsRequest locationSettingsRequest)
            {
                // Always Success, and at once; Google Play services checks the device's real
                // settings and may answer that a resolution is required.
                return new PendingResult(new LocationSettingsResult(new Status(CommonStatusCodes.Success)));
            }
        }
    }

    public interface ISettingsApi
    {
        PendingResult CheckLocationSettings(GoogleApiClient client, LocationSettingsRequest locationSettingsRequest);
    }

    public class LocationRequest
    {
        public const int PriorityHighAccuracy = 100;

        LocationRequest()
        {
        }

        public static LocationRequest Create() => new LocationRequest();

        /// <summary>
        /// Arguments here and in the settings builder are ignored; the real classes keep them in
        /// the request they build.
        /// </summary>
        public LocationRequest SetPriority(int priority)
        {
            return this;
        }

        public LocationRequest SetInterval(long millis)
        {
            return this;
        }

        public LocationRequest SetFastestInterval(long millis)
        {
            return this;
        }
    }

    public class LocationSettingsRequest
    {
        LocationSettingsRequest()
        {
        }

        public class Builder
        {
            public Builder AddLocationRequest(LocationRequest request)
            {
                return this;
            }

            public Builder SetAlwaysShow(bool show)
            {
                return this;
            }

            public LocationSettingsRequest Build() => new LocationSettingsRequest();
        }
    }

    public class LocationSettingsResult : IResult
    {
        internal LocationSettingsResult(Status status)
        {
            Status = status;
        }

        public Status Status { get; }
    }

    public class LocationSettingsStatusCodes : CommonStatusCodes
    {
    }
}
