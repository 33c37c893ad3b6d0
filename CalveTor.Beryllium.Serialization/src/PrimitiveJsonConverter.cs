using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CalveTor.Beryllium.Serialization
{
    /// <summary>
    /// Writes a primitive value together with its type, as {"$type": ..., "$value": ...}, so that a
    /// value held in an object typed member comes back as the type it was (an int stays an int, a
    /// Guid stays a Guid). Plain values are still read as they are.
    /// </summary>
    public class PrimitiveJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            var type = Nullable.GetUnderlyingType(objectType) ?? objectType;
            return type.IsPrimitive || type == typeof(decimal) || type == typeof(Guid) || type == typeof(TimeSpan);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("$type");
            writer.WriteValue(value.GetType().FullName);
            writer.WritePropertyName("$value");
            writer.WriteValue(value);
            writer.WriteEndObject();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var token = JToken.Load(reader);
            if (token.Type == JTokenType.Null)
                return null;
            if (token is JObject wrapped && wrapped["$value"] != null)
                token = wrapped["$value"];
            return token.ToObject(objectType);
        }
    }
}
