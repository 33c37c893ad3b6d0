/*
 * Sealed event stating that a device declined a service request, identified by the request and
 * device ids. It adds only visitor dispatch and an optional brokerage metadata object to
 * ServiceRequestEvent.
 */
using System;
using CalveTor.Beryllium.ArgumentValidation;
using Calvetor.Neon.Common.Messages.Dtos;

namespace CalveTor.Neon.Common.Messages.Events.Provider
{
    public sealed class DeclinedServiceRequestEvent : ServiceRequestEvent, IProviderEvent
    {
        public DeclinedServiceRequestEvent()
        {
        }

        public DeclinedServiceRequestEvent(Guid serviceRequestId, string deviceId, Guid correlationId)
            : base(serviceRequestId, deviceId, correlationId)
        {
        }
        public void Accept(IProviderEventVisitor visitor)
        {
            Validate.Argument(visitor, "visitor").IsNotNull();
            visitor.Visit(this);
        }

        public T Accept<T>(IProviderEventVisitor<T> visitor)
        {
            Validate.Argument(visitor, "visitor").IsNotNull();
            return visitor.Visit(this);
        }

        /// <summary>
        /// Neither constructor sets this, so it is null unless assigned.
        /// </summary>
        public BrokerageMetaDataDTO BrokerageMetaDataDTO { get; set; }
    }
}
