// Stand-in for Xamarin.Utilities.WebEx of the Xamarin.Auth package: the values of a token reply,
// JSON (an object; values other than strings keep their JSON text) or form-encoded.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace Xamarin.Utilities
{
    public static class WebEx
    {
        public static Dictionary<string, string> JsonDecode(string encodedString)
        {
            var values = new Dictionary<string, string>();
            using (JsonDocument document = JsonDocument.Parse(encodedString))
            {
                foreach (JsonProperty property in document.RootElement.EnumerateObject())
                    values[property.Name] = property.Value.ValueKind == JsonValueKind.String ? property.Value.GetString() : property.Value.GetRawText();
            }

            return values;
        }

        public static Dictionary<string, string> FormDecode(string encodedString)
        {
            var values = new Dictionary<string, string>();
            foreach (string pair in (encodedString ?? string.Empty).TrimStart('?', '#').Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int equals = pair.IndexOf('=');
                string key = Uri.UnescapeDataString((equals < 0 ? pair : pair.Substring(0, equals)).Replace('+', ' '));
                string value = equals < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(equals + 1).Replace('+', ' '));
                values[key] = value;
            }

            return values;
        }
    }
}
