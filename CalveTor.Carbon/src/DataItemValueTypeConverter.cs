/*
 * A Json.NET converter that claims exactly seven value types: two KeyValuePair forms, Boolean,
 * Guid, Int32, Double and Int16. Writing turns the value into a JSON object and inserts a leading
 * "$type" property holding the runtime type's full name. Reading hands the whole task back to the
 * serializer.
 */
namespace CalveTor.Carbon
{
    #region Using

    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    #endregion

    public class DataItemValueTypeConverter : JsonConverter
    {
        private readonly IEnumerable<Type> _types;

        public DataItemValueTypeConverter()
        {
            _types = new[]
                     {
                         typeof(KeyValuePair<String, String>),
                         typeof(KeyValuePair<Guid, String>),
                         typeof(Boolean),
                         typeof(Guid),
                         typeof(Int32),
                         typeof(Double),
                         typeof(Int16)
                     };
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Leaves this converter out of the nested write, so writing the object does not call
            // back into WriteJson.
            var subConverters = serializer.Converters.Where(x => !(x is DataItemValueTypeConverter)).ToArray();

            var jObject = JObject.FromObject(value);
            // AddFirst puts "$type" before the value's own properties.
            jObject.AddFirst(new JProperty("$type", value.GetType().FullName));

            jObject.WriteTo(writer, subConverters);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // existingValue is ignored; a new value is always deserialized for objectType.
            return serializer.Deserialize(reader, objectType);
        }

        public override bool CanConvert(Type objectType)
        {
            // Matches exact types only, so nullable forms such as bool? are not claimed.
            return _types.Any(t => t == objectType);
        }
    }
}
