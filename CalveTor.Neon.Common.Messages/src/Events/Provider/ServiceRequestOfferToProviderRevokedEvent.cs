/*
 * Provider-side event saying an offer for a service request was revoked; beyond the base ids it
 * carries only brokerage metadata, and Accept dispatches it to a visitor after a null check.
 */
using System;
using CalveTor.Beryllium.ArgumentValidation;
using Calvetor.Neon.Common.Messages.Dtos;

namespace CalveTor.Neon.Common.Messages.Events.Provider
{
	public sealed class ServiceRequestOfferToProviderRevokedEvent : ServiceRequestEvent, IProviderEvent
	{
		public ServiceRequestOfferToProviderRevokedEvent() { }

		public ServiceRequestOfferToProviderRevokedEvent(
			Guid serviceRequestId, 
			string deviceId,
			Guid correlationId) : base(serviceRequestId, deviceId, correlationId)
		{ }

		public void Accept(IProviderEventVisitor visitor)
		{
			ArgumentValidations.IsNotNull(
				Validate.Argument(visitor, nameof(visitor)));

			visitor.Visit(this);
		}

		public T Accept<T>(IProviderEventVisitor<T> visitor)
		{
			ArgumentValidations.IsNotNull(
				Validate.Argument(visitor, nameof(visitor)));
            
			return visitor.Visit(this);
		}

        /// <summary>
        /// The constructor does not set this, so it stays null until a caller assigns it.
        /// </summary>
        public BrokerageMetaDataDTO BrokerageMetaDataDTO { get; set; }
	}
}
