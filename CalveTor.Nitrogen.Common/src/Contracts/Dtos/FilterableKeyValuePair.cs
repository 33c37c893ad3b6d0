/*
 * Wraps a key and value so a list can filter them by text. FilterableValue gives the value's
 * string form, and KeyValuePair builds a new framework pair from the current Key and Value on each
 * read.
 */
using System.Collections.Generic;

namespace CalveTor.Nitrogen.Common.Contracts.Dtos
{
    public class FilterableKeyValuePair<TKey, TValue> : IFilterable
    {
        public FilterableKeyValuePair()
        { }

        public FilterableKeyValuePair(TKey key, TValue value)
        {
            Key = key;
            Value = value;
        }

        public FilterableKeyValuePair(KeyValuePair<TKey, TValue> keyValuePair)
        {
            Key = keyValuePair.Key;
            Value = keyValuePair.Value;
        }

        public TKey Key { get; set; }

        public TValue Value { get; set; }

        public string FilterableValue
        {
            // A null Value gives null filter text, not an empty string.
            get { return Value == null ? null : Value.ToString(); }
        }

        public KeyValuePair<TKey, TValue> KeyValuePair
        {
            get { return new KeyValuePair<TKey, TValue>(Key, Value); }
        }
    }
}
