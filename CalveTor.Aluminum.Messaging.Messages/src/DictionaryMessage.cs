/*
 * Holds a message as an ordered list of string-keyed items, alongside routing, identity and status
 * fields, and exposes the list like a dictionary. Writes go through AddItem, which updates an
 * existing key in place or appends a new one. Reads, checks and removals go through the linear
 * search in FindItem. Add rejects a duplicate key, while the indexer overwrites it. The private
 * item list is marked DataMember, so it takes part in data contract serialization along with the
 * public fields.
 */
using CalveTor.Beryllium.ArgumentValidation;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;

namespace CalveTor.Aluminum.Messaging.Messages
{
    [DataContract]
    public class DictionaryMessage
    {
        [DataMember]
        public Guid PartitionKey { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public Guid MessageId { get; set; }

        [DataMember]
        public Guid CorrelationId { get; set; }

        [DataMember]
        public int? StatusCode { get; set; }

        [DataMember]
        public string StatusMessage { get; set; }

        [DataMember]
        public string MessageName { get; set; }

        [DataMember]
        public string Route { get; set; }

        /// <summary>
        /// The items are kept as a list of key/value pairs rather than a dictionary, so insertion
        /// order is kept. Add and AddItem keep each key to one entry.
        /// </summary>
        [DataMember]
        private List<DictionaryMessageItem> _messageItems;
        /// <summary>
        /// {0} is the missing key. Get appends a {1} slot for the keys that are present.
        /// </summary>
        private const string _argumentExceptionMessage = "The provided key (with value \"{0}\") cannot be found in the DictionaryMessage.";

        /// <summary>
        /// A new message gets a random MessageId and a random CorrelationId. PartitionKey and
        /// SessionId share one new Guid, so they start equal.
        /// </summary>
        public DictionaryMessage()
        {
            _messageItems = new List<DictionaryMessageItem>();

            MessageId = Guid.NewGuid();
            CorrelationId = Guid.NewGuid();
            var newSessionAndPartitionId = Guid.NewGuid();
            PartitionKey = newSessionAndPartitionId;
            SessionId = newSessionAndPartitionId;
        }

        /// <summary>
        /// Each richer constructor chains to the previous one. All of them start from the
        /// parameterless defaults, then set CorrelationId, StatusCode and StatusMessage in turn.
        /// </summary>
        public DictionaryMessage(Guid correlationId)
            : this()
        {
            CorrelationId = correlationId;
        }

        public DictionaryMessage(Guid correlationId, int statusCode)
            : this(correlationId)
        {
            StatusCode = statusCode;
        }

        public DictionaryMessage(Guid correlationId, int statusCode, string statusMessage)
            : this(correlationId, statusCode)
        {
            StatusMessage = statusMessage;
        }

        public object this[string key]
        {
            get { return Get(key); }
            // Setting a key through the indexer inserts it or overwrites it. Unlike Add, it never
            // throws when the key already exists.
            set
            {
                Validate.Argument(key, "key").IsNotNull();
                AddItem(key, value);
            }
        }

        public object Get(string key)
        {
            Validate.Argument(key, "key").IsNotNull();

            var item = FindItem(key);
            if (item == null)
            {
                // Lists every stored pair as key:value and shows null values as [null]. For
                // example, items a=1 and b=null give "a:1, b:[null]". Each inner Get succeeds,
                // because its key comes from the list itself.
                var availableKeys = string.Join(", ",
                    this.Keys.Select(k => k.ToString() + ":" + ((this.Get(k) ?? "[null]").ToString())));
                throw new KeyNotFoundException(string.Format(
                    CultureInfo.InvariantCulture,
                    DictionaryMessage._argumentExceptionMessage +
                    " Available keys are {1}",
                    key, availableKeys));
            }


            // Value can still be null, by design
            return item.Value;
        }

        public void Add(string key, object value)
        {
            Validate.Argument(key, "key").IsNotNull();

            // Duplicate keys are rejected here. The == comparison is ordinal and case-sensitive,
            // so "Id" and "id" count as different keys.
            if (this.Keys.Any(k => k == key))
            {
                throw new InvalidOperationException(string.Format(
                    CultureInfo.InvariantCulture,
                    "The given key '{0}' is already present", key));
            }
            AddItem(key, value);
        }

        /// <summary>
        /// Removes by key. Does nothing if the item is not already in the list.
        /// </summary>
        /// <param name="key"></param>
        public void Remove(string key)
        {
            Validate.Argument(key, "key").IsNotNull();

            _messageItems.Remove(FindItem(key));
        }

        public bool Contains(string key)
        {
            Validate.Argument(key, "key").IsNotNull();

            return FindItem(key) != null;
        }

        /// <summary>
        /// Returns a copied list, so a snapshot already taken does not change when the message
        /// changes later. The result is empty when the item list is null, and Values below behaves
        /// the same way.
        /// </summary>
        public IEnumerable<string> Keys
        {
            get
            {
                if (_messageItems != null)
                    return _messageItems.Select(item => item.Key).ToList();
                else
                    return Enumerable.Empty<string>();
            }
        }

        public IEnumerable<object> Values
        {
            get
            {
                if (_messageItems != null)
                    return _messageItems.Select(item => item.Value).ToList();
                else
                    return Enumerable.Empty<object>();
            }
        }

        private void AddItem(string key, object value)
        {
            // When the key already exists, its value is overwritten in place, so the key keeps its
            // original position in the list.
            var item = FindItem(key);
            if (item == null)
            {
                _messageItems.Add(new DictionaryMessageItem
                {
                    Key = key,
                    Value = value
                });
            }
            else
            {
                item.Value = value;
            }
        }

        /// <summary>
        /// Scans the list in order with ordinal string equality and returns the first item whose
        /// key matches.
        /// </summary>
        private DictionaryMessageItem FindItem(string key)
        {
            // This will return null if none found, which is what we want
            return _messageItems.FirstOrDefault(k => k.Key == key);
        }
    }

    [DataContract]
    public sealed class DictionaryMessageItem
    {
        [DataMember]
        public string Key { get; set; }

        [DataMember]
        public object Value { get; set; }
    }
}
