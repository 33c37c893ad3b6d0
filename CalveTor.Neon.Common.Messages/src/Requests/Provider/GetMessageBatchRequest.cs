/*
 * Device request for a batch of messages, identified by a sequence number and a logical device id
 * in addition to the device id string. The correlation id is optional and defaults to Guid.Empty.
 */
using System;

namespace CalveTor.Neon.Common.Messages.Requests.Provider
{
    public class GetMessageBatchRequest : DeviceOriginatingRequest
    {
        public GetMessageBatchRequest()
        {
        }

        public GetMessageBatchRequest(long sequenceNumber, Guid logicalDeviceId, string deviceId,
            Guid correlationId = default(Guid)) : base(deviceId, correlationId)
        {
            SequenceNumber = sequenceNumber;
            LogicalDeviceId = logicalDeviceId;
        }
        public long SequenceNumber { get; set; }
        public Guid LogicalDeviceId { get; set; }
    }
}
