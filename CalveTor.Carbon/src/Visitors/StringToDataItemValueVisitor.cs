/*
 * Turns one stored string into a typed value for the visited data item. Booleans, Guids and dates
 * are parsed from the string, while free strings pass through unchanged. Blank or unparsable input
 * yields null instead of an exception.
 */
using System;

namespace CalveTor.Carbon.Visitors
{
    public class StringToDataItemValueVisitor : CarbonVisitor<object>
    {
        private readonly string _value;

        public StringToDataItemValueVisitor(string value)
        {
            _value = value;
        }

        public override object Visit(BooleanDataItem carbonObject)
        {
            if (_value == null || string.IsNullOrWhiteSpace(_value))
            {
                return null;
            }

            bool result;
            // bool.TryParse accepts "true" or "false" in any letter case, so "TRUE" gives true and
            // "yes" gives null.
            if (bool.TryParse(_value, out result))
            {
                return result;
            }

            return null;
        }

        public override object Visit(FreeStringDataItem carbonObject)
        {
            // Returned as is, including null or whitespace, unlike the parsed types.
            return _value;
        }

        public override object Visit(GuidDataItem carbonObject)
        {
            if (string.IsNullOrWhiteSpace(_value))
            {
                return null;
            }

            Guid result;
            // Accepts the standard Guid text forms, such as plain hyphenated or wrapped in braces.
            if (Guid.TryParse(_value, out result))
            {
                return result;
            }

            return null;
        }

        public override object Visit(DateTimeDataItem carbonObject)
        {
            if (string.IsNullOrWhiteSpace(_value))
            {
                return null;
            }

            DateTime result;
            // Parsing follows the current culture's date formats, so the same string can read
            // differently, or fail, under another culture.
            if (DateTime.TryParse(_value, out result))
            {
                return result;
            }

            return null;
        }
    }
}
