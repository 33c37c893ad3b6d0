/*
 * Pairs an area Guid with a double weight, serialized to JSON as areaid and weight.
 */
using Newtonsoft.Json;

namespace CalveTor.Iron.Common
{
    public sealed class DispatchPreference
    {
        [JsonProperty(PropertyName = "areaid")]
        public System.Guid AreaId { get; set; }

        [JsonProperty(PropertyName = "weight")]
        public double Weight { get; set; }
    }
}
