/*
 * Holds fixed strings for location lookups: a reverse-geocode request URL format and the
 * geocoder's address component type names, which match the fields of the Address class.
 */
namespace CalveTor.Nitrogen.Common.Location.Common
{
    internal static class NitrogenLocationConstants
    {
        internal class GoogleGeocoderUrl
        {
            /// <summary>
            /// Format string with three placeholders filled in order with latitude, longitude and
            /// API key, for example through string.Format.
            /// </summary>
            public const string ReverseGeocodeLookup = "https://maps.googleapis.com/maps/api/geocode/json?latlng={0},{1}&key={2}";
        }

        /// <summary>
        /// Address component type names as the geocoder labels them; only these seven are named
        /// here.
        /// </summary>
        internal class GeocodeResponseTypes
        {
            public const string StreetNumber = "street_number";
            public const string StreetName = "route";
            public const string Suburb = "sublocality";
            public const string City = "locality";
            public const string Province = "administrative_area_level_1";
            public const string Country = "country";
            public const string PostalCode = "postal_code";
        }
    }
}
