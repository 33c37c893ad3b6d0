/*
 * Lets any object subscribe itself to Messaging under the empty key and write itself as JSON with
 * no framework settings.
 */
using System;
using CalveTor.Nitrogen.Common.Helpers;

namespace CalveTor.Nitrogen.Common.ExtensionMethods
{
    public static class ObjectExtensionMethods
    {
        public static void Subscribe<T>(this object recipient, Action<T> action) where T : class
        {
            Messaging.Subscribe(recipient, action);
        }

        public static string SerializeToJson(this object value)
        {
            return SerializationHelper.SerializeToJson(value);
        }
    }
}
