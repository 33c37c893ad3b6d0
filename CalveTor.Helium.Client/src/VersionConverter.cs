/*
 * Reads a System.Version from a JSON object whose integer properties hold its parts, for
 * deserializing the service's version record. Writing falls back to the serializer's own handling.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace CalveTor.Helium.Client
{
	public class VersionConverter : JsonConverter
	{
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value);
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			Dictionary<string, int> deserialized = serializer.Deserialize<Dictionary<string, int>>(reader);
			Version version = new System.Version(0, 0);
			int major = 0;
			int minor = 0;
			int build = 0;
			int revision = 0;
			if(deserialized.ContainsKey("_Major"))
			{
				major = deserialized["_Major"];
			}
			if(deserialized.ContainsKey("_Minor"))
			{
				minor = deserialized["_Minor"];
			}
			if(deserialized.ContainsKey("_Build"))
			{
				build = deserialized["_Build"];
			}
			if(deserialized.ContainsKey("_Revision"))
			{
				revision = deserialized["_Revision"];
			}

			// Missing keys stay 0, so only a negative part shortens the version. For example,
			// {"_Major":2,"_Minor":1,"_Build":5,"_Revision":-1} gives 2.1.5, a negative minor
			// gives major.0, and a negative major leaves 0.0.
			if(major >= 0 && minor >= 0 && build >= 0 && revision >= 0)
			{
				version = new System.Version(major, minor, build, revision);
			}
			else if(major >= 0 && minor >= 0 && build >= 0)
			{
				version = new System.Version(major, minor, build);
			}
			else if(major >= 0 && minor >= 0)
			{
				version = new System.Version(major, minor);
			}
			else if(major >= 0)
			{
				version = new System.Version(major, 0);
			}
		
			return version;
		}

		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(Version);
		}
	}
}
