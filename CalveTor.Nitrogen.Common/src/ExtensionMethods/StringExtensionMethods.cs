using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace CalveTor.Nitrogen.Common.ExtensionMethods
{
    public static class StringExtensionMethods
    {
        /// <summary>
        /// The enum member of that name, ignoring case.
        /// </summary>
        public static T ConvertToEnum<T>(this string value) where T : struct
        {
            return (T)Enum.Parse(typeof(T), value, true);
        }

        /// <summary>
        /// "RightFrontWheel" becomes "Right Front Wheel".
        /// </summary>
        public static string SpaceInterCasedValue(this string value)
        {
            return Regex.Replace(value, "(?<=[a-z0-9])(?=[A-Z])", " ");
        }

        /// <summary>
        /// Each word begins with a capital.
        /// </summary>
        public static string ToTitleCase(this string value)
        {
            return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(value);
        }
    }
}
