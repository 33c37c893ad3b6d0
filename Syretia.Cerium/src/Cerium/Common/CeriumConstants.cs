namespace Syretia.Cerium.Common
{
    /// <summary>
    /// The HERE Places auto-suggest service that the address searches query, and the map position
    /// used when the device gives none.
    /// </summary>
    public static class CeriumConstants
    {
        public const double DefaultMapPositionLatitude = 0.0;
        public const double DefaultMapPositionLongitude = 0.0;

        public const string MapsAppId = "YOUR_HERE_APP_ID";
        public const string MapsAppCode = "YOUR_HERE_APP_CODE";
        public const string MapsAutoSugestionUrl = "https://places.services.example/places/v1/autosuggest";

        /// <summary>
        /// The area searched first: around the default map position.
        /// </summary>
        public const string MapsLocationIn = "0.0,0.0";
        public const int MapsDefaultPageSize = 10;
        public const string MapsDefaultResultType = "address,place";
    }
}
