/*
 * Binding converter between a Choice and a FilterableKeyValuePair of strings. The forward
 * direction writes the key as text, and the reverse direction parses it back into a Guid. Any
 * other target type or value type gives null.
 */
using System;
using System.Globalization;
using CalveTor.Carbon;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Carbonite.Portable.Converters
{
    public class ChoiceToKeyValuePairConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType == typeof (FilterableKeyValuePair<string, string>) && value is Choice)
            {
                var c = (Choice)value;
                return new FilterableKeyValuePair<string, string>(c.Key.ToString(), c.Value);
            }
            // Null is returned both for a mismatched target type and for a value that is not a
            // Choice, null included.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType == typeof (Choice) && value is FilterableKeyValuePair<string, string>)
            {
                var c = (FilterableKeyValuePair<string, string>)value;
                return new Choice
                {
                    Key = Guid.Parse(c.Key),
                    Value = c.Value
                };
            }
            return null;
        }
    }
}
