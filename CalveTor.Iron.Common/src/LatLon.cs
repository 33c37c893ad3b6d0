/*
 * Decimal latitude and longitude pair, serialized to JSON as lat and lon.
 */
using Newtonsoft.Json;

namespace CalveTor.Iron.Common
{
    public sealed class LatLon
    {
        [JsonProperty(PropertyName = "lat")]
        public decimal Lat { get; set; }

        [JsonProperty(PropertyName = "lon")]
        public decimal Lon { get; set; }
    }
}
