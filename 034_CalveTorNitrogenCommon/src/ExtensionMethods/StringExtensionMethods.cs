using System;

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
    }
}
