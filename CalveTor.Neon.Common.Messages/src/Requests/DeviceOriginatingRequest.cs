/*
 * Abstract base that adds the originating device id to requests. Its parameterless constructor is
 * public, yet an abstract class can only be built through a subclass.
 */
using System;

namespace CalveTor.Neon.Common.Messages.Requests
{
    public abstract class DeviceOriginatingRequest : Request
    {
        public DeviceOriginatingRequest()
        {
        }

        protected DeviceOriginatingRequest(string deviceId, Guid correlationId)
            : base(correlationId)
        {
            DeviceId = deviceId;
        }

        public string DeviceId { get; set; }
    }
}
