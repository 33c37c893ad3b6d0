using Newtonsoft.Json;

namespace CalveTor.Beryllium.Serialization
{
    /// <summary>
    /// Writes and reads "$type" names so concrete types survive a round trip; all three methods
    /// must keep identical settings.
    /// </summary>
    public static class JsonWithTypesConverter
    {
        public static T DeserializeObject<T>(string json)
        {
            // Simple format leaves out the assembly version, so stored JSON still resolves after a
            // version bump.
            var settings = new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.All,
                TypeNameAssemblyFormatHandling = TypeNameAssemblyFormatHandling.Simple,
                Formatting = Formatting.None
            };
            // Index 0 matters because Json.NET uses the first converter whose CanConvert matches.
            settings.Converters.Insert(0, new PrimitiveJsonConverter());
            var obj = JsonConvert.DeserializeObject<T>(json, settings);
            return obj;
        }
        public static object DeserializeObject(string json)
        {
            var settings = new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.All,
                TypeNameAssemblyFormatHandling = TypeNameAssemblyFormatHandling.Simple,
                Formatting = Formatting.None
            };
            settings.Converters.Insert(0, new PrimitiveJsonConverter());
            // Without a target type, "$type" alone decides the result type.
            var obj = JsonConvert.DeserializeObject(json, settings);
            return obj;
        }

        public static string SerializeObject(object value)
        {
            var settings = new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.All,
                TypeNameAssemblyFormatHandling = TypeNameAssemblyFormatHandling.Simple,
                Formatting = Formatting.None
            };
            settings.Converters.Insert(0, new PrimitiveJsonConverter());
            var json = JsonConvert.SerializeObject(value, settings);
            return json;
        }
    }
}
