using System.Collections.Generic;

namespace CalveTor.Nitrogen.Common.ExtensionMethods
{
    public static class DictionaryExtensionMethods
    {
        /// <summary>
        /// Sets the value of the key, adding the key when it is not there yet.
        /// </summary>
        public static void AddOrUpdate<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            dictionary[key] = value;
        }
    }
}
