/*
 * Provider-side event offering a service request to a provider: the service, assistance and
 * destination locations, instructions, how long the provider has to respond, and brokerage
 * metadata. Accept checks the visitor and dispatches to the Visit overload for this type.
 */
using System;
using CalveTor.Beryllium.ArgumentValidation;
using CalveTor.Neon.Common.Messages.Dtos;
using Calvetor.Neon.Common.Messages.Dtos;

namespace CalveTor.Neon.Common.Messages.Events.Provider
{
	public sealed class ServiceRequestOfferedToProviderEvent : ServiceRequestEvent, IProviderEvent
	{
		public ServiceRequestOfferedToProviderEvent() { }

		public ServiceRequestOfferedToProviderEvent(
			GuidKeyValueDto service,
			LocationDto assistanceLocation,
			LocationDto destinationLocation,
			System.Guid serviceRequestId,
			string deviceId,
			string instrutions,
			TimeSpan responseTimeAllowed,
			System.Guid correlationId) : base(serviceRequestId, deviceId, correlationId)
		{
			// deviceId is the only argument checked, and the check runs after the base constructor
			// has already run; service, locations and instructions may be null.
			ArgumentValidations.IsNotNull(Validate.Argument(deviceId, nameof(deviceId)));
			
			Service = service;
			AssistanceLocation = assistanceLocation;
			DestinationLocation = destinationLocation;
			Instructions = instrutions;
			// A TimeSpan cannot be null, so a zero or negative value is stored as given.
			ResponseTimeAllowed = responseTimeAllowed;
		}
		#region IProviderEvent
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
		#endregion

		public GuidKeyValueDto Service { get; set; }

		public LocationDto AssistanceLocation { get; set; }

		public LocationDto DestinationLocation { get; set; }

		public string Instructions { get; set; }

		public TimeSpan ResponseTimeAllowed { get; set; }

        /// <summary>
        /// The constructor does not set this, so it stays null until a caller assigns it.
        /// </summary>
        public BrokerageMetaDataDTO BrokerageMetaDataDTO { get; set; }		
	}
}
