/*
 * Builds Json.NET settings and serializes or deserializes through them. A SerializationType picks
 * how much type information is written, on top of a shared base that writes type names only where
 * the declared type differs, skips looping references and may call non-public parameterless
 * constructors.
 */
using System;
using Newtonsoft.Json;

namespace CalveTor.Nitrogen.Common.Helpers
{
    /// <summary>
    /// The JSON forms in which the framework stores and exchanges objects.
    /// </summary>
    public static class SerializationHelper
    {
        public static JsonSerializerSettings DefaultJsonSerializerSettings()
        {
            // A new object on each call, so a caller that changes the returned settings affects no
            // other caller.
            return new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.Auto,
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor
            };
        }

        public static string SerializeToJson(object value)
        {
            // Passes no settings, unlike the methods below, so none of the base options here
            // apply.
            return JsonConvert.SerializeObject(value);
        }

        public static string SerializeToJsonWithType(object value, SerializationType serializationType)
        {
            return JsonConvert.SerializeObject(value, SettingsFor(serializationType));
        }

        public static T DeserializeFromJsonWithType<T>(this string json, SerializationType serializationType)
        {
            return JsonConvert.DeserializeObject<T>(json, SettingsFor(serializationType));
        }

        public static T DeserializeFromJsonWithType<T>(this string json, JsonSerializerSettings settings = null)
        {
            // Null settings fall back to the base settings, whose Auto handling reads a $type
            // where the JSON has one.
            return JsonConvert.DeserializeObject<T>(json, settings ?? DefaultJsonSerializerSettings());
        }

        private static JsonSerializerSettings SettingsFor(SerializationType serializationType)
        {
            var settings = DefaultJsonSerializerSettings();
            // Only the five JSON forms are accepted; any other value throws NotSupportedException
            // before anything is serialized or read.
            switch (serializationType)
            {
                case SerializationType.JsonTypeNameHandlingNone:
                    settings.TypeNameHandling = TypeNameHandling.None;
                    break;
                case SerializationType.JsonTypeNameHandlingObjects:
                    settings.TypeNameHandling = TypeNameHandling.Objects;
                    break;
                case SerializationType.JsonTypeNameHandlingArrays:
                    settings.TypeNameHandling = TypeNameHandling.Arrays;
                    break;
                case SerializationType.JsonTypeNameHandlingAll:
                    settings.TypeNameHandling = TypeNameHandling.All;
                    break;
                case SerializationType.JsonTypeNameHandlingAuto:
                    settings.TypeNameHandling = TypeNameHandling.Auto;
                    break;
                default:
                    throw new NotSupportedException($"{serializationType} is not a JSON form");
            }
            return settings;
        }
    }
}
