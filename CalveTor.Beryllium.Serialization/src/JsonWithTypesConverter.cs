/*
 * Reads and writes JSON that carries .NET type names on every object, building fresh settings on
 * each call with PrimitiveJsonConverter placed first in the converter list. Both read methods
 * attach a binder that resolves each type name found in the JSON and throws
 * JsonSerializationException for any type outside the allowed set, so one bad name fails the whole
 * read. Writing sets no binder and is not restricted. Type names are written with simple assembly
 * names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace CalveTor.Beryllium.Serialization
{
    public static class JsonWithTypesConverter
    {
        public static T DeserializeObject<T>(string json)
        {
            var settings = new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.All,
                TypeNameAssemblyFormatHandling = TypeNameAssemblyFormatHandling.Simple,
                Formatting = Formatting.None,
                SerializationBinder = new OwnTypesSerializationBinder()
            };
            // Index 0 makes this the first converter consulted.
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
                Formatting = Formatting.None,
                SerializationBinder = new OwnTypesSerializationBinder()
            };
            settings.Converters.Insert(0, new PrimitiveJsonConverter());
            // With no target type, the root's type name decides what type comes back.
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

        /// <summary>
        /// The type names in the JSON may name only the apps' own types, and from the core library
        /// value types, string, object and System.Collections.Generic types; arrays and closed
        /// generics are checked part by part. Any other type fails the read.
        /// </summary>
        private sealed class OwnTypesSerializationBinder : DefaultSerializationBinder
        {
            /// <summary>
            /// Prefixes are matched ordinally and case-sensitively against the assembly's simple
            /// name, so "CalveTor.Beryllium.Serialization" passes but "Calvetor.X" does not.
            /// </summary>
            private static readonly string[] OwnAssemblyPrefixes = { "CalveTor.", "Syretia.", "AlleNia." };

            public override Type BindToType(string assemblyName, string typeName)
            {
                // The base binder resolves the name first, and a name it cannot resolve fails
                // there, before the permission check runs.
                var type = base.BindToType(assemblyName, typeName);
                if (!IsPermittedType(type))
                {
                    throw new JsonSerializationException(string.Format("Type '{0}' is not permitted.", typeName));
                }
                return type;
            }

            private static bool IsPermittedType(Type type)
            {
                // Nested arrays unwrap one level per call, so int[][] is checked as int[] and then
                // as int.
                if (type.IsArray)
                {
                    return IsPermittedType(type.GetElementType());
                }
                if (type.IsGenericType && !type.IsGenericTypeDefinition)
                {
                    // For Dictionary<string, object>, the Dictionary<,> definition passes on its
                    // namespace, and string and object each pass on their own.
                    return IsPermittedType(type.GetGenericTypeDefinition()) && type.GetGenericArguments().All(IsPermittedType);
                }
                var assembly = type.Assembly;
                // Both assemblies are compared because the two types can live in different
                // assemblies.
                if (assembly == typeof(object).Assembly || assembly == typeof(Dictionary<,>).Assembly)
                {
                    return type.IsValueType || type == typeof(string) || type == typeof(object) || type.Namespace == "System.Collections.Generic";
                }
                return OwnAssemblyPrefixes.Any(prefix => assembly.GetName().Name.StartsWith(prefix, StringComparison.Ordinal));
            }
        }
    }
}
