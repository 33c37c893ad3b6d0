using System.Runtime.Serialization;

namespace CalveTor.Potassium.Data
{
    /// <summary>
    /// A key with an associated value
    /// </summary>
    /// <typeparam name="TKey">Key type</typeparam>
    /// <typeparam name="TValue">Value type</typeparam>
    [DataContract]
    public class KeyWithValue<TKey, TValue>
    {
        /// <summary>
        /// Key
        /// </summary>
        [DataMember]
        public TKey Key { get; set; }

        /// <summary>
        /// Value
        /// </summary>
        [DataMember]
        public TValue Value { get; set; }

        /// <summary>
        /// Constructs a key with a value
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="value">Value</param>
        public KeyWithValue(TKey key, TValue value)
        {
            // No parameterless constructor exists, so subclasses such as Annotation must pass both
            // key and value to this one.
            Key = key;
            Value = value;
        }
    }
}
