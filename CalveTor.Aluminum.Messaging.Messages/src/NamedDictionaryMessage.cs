/*
 * Builds a DictionaryMessage that must carry a non-blank MessageName, checked before the name is
 * set. Apart from the name, both constructors keep the base defaults, and the second also sets
 * CorrelationId.
 */
using System;

namespace CalveTor.Aluminum.Messaging.Messages
{
    public sealed class NamedDictionaryMessage : DictionaryMessage
    {
        /// <summary>
        /// Chains implicitly to the parameterless base constructor, so all the ids are freshly
        /// generated.
        /// </summary>
        public NamedDictionaryMessage(string messageName)
        {
            if (string.IsNullOrWhiteSpace(messageName))
            {
                throw new ArgumentException("messageName may not be null or whitespace.");
            }
            this.MessageName = messageName;
        }

        public NamedDictionaryMessage(string messageName, Guid correlationId)
            : base(correlationId)
        {
            if (string.IsNullOrWhiteSpace(messageName))
            {
                throw new ArgumentException("messageName may not be null or whitespace.");
            }
            this.MessageName = messageName;
        }
    }
}
