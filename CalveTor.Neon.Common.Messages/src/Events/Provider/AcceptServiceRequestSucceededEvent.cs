/*
 * Event reporting that a service request was accepted, with an authorization number and customer
 * and vehicle details. Its Obsolete attribute has the error flag set, so any source reference to
 * this class fails to compile. Accept pairs it with a provider visitor by double dispatch, and the
 * brokerage metadata is left null by both constructors until something assigns it.
 */
using System;
using CalveTor.Neon.Common.Messages.Dtos;
using CalveTor.Beryllium.ArgumentValidation;
using Calvetor.Neon.Common.Messages.Dtos;
namespace CalveTor.Neon.Common.Messages.Events.Provider
{
    [Obsolete("2016 - Server will send ServerAssignedServiceRequestEvent in place.", true)]
    public class AcceptServiceRequestSucceededEvent : ServiceRequestEvent, IProviderEvent
    {
        public AcceptServiceRequestSucceededEvent()
        {
        }

        public AcceptServiceRequestSucceededEvent(Guid serviceRequestId, string deviceId, string authorizationNumber,
                                                               CustomerInformation customerInformation, VehicleInformation vehicleInformation, Guid correlationId)
            : base(serviceRequestId, deviceId, correlationId)
        {
            AuthorizationNumber = authorizationNumber;
            CustomerInformation = customerInformation;
            VehicleInformation = vehicleInformation;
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
        public string AuthorizationNumber { get; set; }
        public CustomerInformation CustomerInformation { get; set; }
        public VehicleInformation VehicleInformation { get; set; }
        public BrokerageMetaDataDTO BrokerageMetaDataDTO { get; set; }
    }
}
