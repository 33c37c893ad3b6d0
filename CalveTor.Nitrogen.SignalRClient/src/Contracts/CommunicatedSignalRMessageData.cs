/*
 * Records that a message was communicated: each instance gets a fresh Id of its own, keeps the
 * given message id, and stamps the local time at construction.
 */
using System;

namespace CalveTor.Nitrogen.SignalRClient.Contracts
{
    public sealed class CommunicatedSignalRMessageData
    {
        public CommunicatedSignalRMessageData(Guid messageId)
        {
            Id = Guid.NewGuid();
            MessageId = messageId;
            DateTimeOfMessage = DateTime.Now;
        }

        public Guid Id { get; private set; }

        public DateTime DateTimeOfMessage { get; private set; }
        public Guid MessageId { get; private set; }
    }    
}
