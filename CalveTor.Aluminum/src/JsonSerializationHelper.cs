using CalveTor.Beryllium.Serialization;
using Newtonsoft.Json;

namespace CalveTor.Aluminum
{
	/// <summary>
	/// All three methods build fresh settings each call with PrimitiveJsonConverter inserted at
	/// index 0, so it is consulted before any other converter; changing one method's settings
	/// without the others would make serialize and deserialize disagree.
	/// </summary>
	public static class JsonSerializationHelper
	{
		/// <summary>
		/// Deserializes the object.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="json">The json.</param>
		/// <returns></returns>
		public static T DeserializeObject<T>(string json)
		{
			var settings = new JsonSerializerSettings { Formatting = Formatting.None };
			// Inserting at position 0 gives this converter first claim on every value.
			settings.Converters.Insert(0, new PrimitiveJsonConverter());

			return JsonConvert.DeserializeObject<T>(json, settings);
		}

		/// <summary>
		/// Deserializes the object.
		/// </summary>
		/// <param name="json">The json.</param>
		/// <returns></returns>
		public static object DeserializeObject(string json)
		{
			var settings = new JsonSerializerSettings { Formatting = Formatting.None };
			settings.Converters.Insert(0, new PrimitiveJsonConverter());

			return JsonConvert.DeserializeObject(json, settings);
		}

		/// <summary>
		/// Serializes the object.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		public static string SerializeObject(object value)
		{
			var settings = new JsonSerializerSettings { Formatting = Formatting.None };
			// Must match the converter setup used by the two deserialize methods so payloads
			// round-trip.
			settings.Converters.Insert(0, new PrimitiveJsonConverter());

			return JsonConvert.SerializeObject(value, settings);
		}
	}
}
