/*
 * Provider-side event for a request the server assigned, carrying the job: service, authorization
 * number, instructions, assistance and destination locations, customer and vehicle details, and
 * brokerage metadata. As an IProviderEvent it supports double dispatch, in which Accept checks the
 * visitor and calls the Visit overload chosen for this type.
 */
using CalveTor.Beryllium.ArgumentValidation;
using CalveTor.Neon.Common.Messages.Dtos;
using Calvetor.Neon.Common.Messages.Dtos;

namespace CalveTor.Neon.Common.Messages.Events.Provider
{
	public class ServerAssignedServiceRequestEvent : ServiceRequestEvent, IProviderEvent
	{
		public ServerAssignedServiceRequestEvent() { }

		public ServerAssignedServiceRequestEvent(
			System.Guid serviceRequestId,
			string deviceId,
			string authorizationNumber,
			GuidKeyValueDto service,
			string instructions,
			LocationDto assistanceLocation,
			LocationDto destinationLocation,
			CustomerInformation customerInformation,
			VehicleInformation vehicleInformation,
			System.Guid correlationId) : base(serviceRequestId, deviceId, correlationId)
		{
			AuthorizationNumber = authorizationNumber;
			Service = service;
			Instructions = instructions;
			AssistanceLocation = assistanceLocation;
			DestinationLocation = destinationLocation;
			CustomerInformation = customerInformation;
			VehicleInformation = vehicleInformation;
		}

		/// <summary>
		/// Passes visitor to IsNotNull before use; the static type of this selects the
		/// ServerAssignedServiceRequestEvent overload of Visit.
		/// </summary>
		public void Accept(IProviderEventVisitor visitor)
		{
			ArgumentValidations.IsNotNull(
				Validate.Argument(visitor, nameof(visitor)));

            visitor.Visit(this);
		}

		/// <summary>
		/// Makes the same check, then returns whatever the typed visitor computes for this event.
		/// </summary>
		public T Accept<T>(IProviderEventVisitor<T> visitor)
		{
			ArgumentValidations.IsNotNull(
				Validate.Argument(visitor, nameof(visitor)));

            return visitor.Visit(this);
		}

		public string AuthorizationNumber { get; set; }

		public GuidKeyValueDto Service { get; set; }

		public string Instructions { get; set; }

		public LocationDto AssistanceLocation { get; set; }

		public LocationDto DestinationLocation { get; set; }

		public CustomerInformation CustomerInformation { get; set; }

		public VehicleInformation VehicleInformation { get; set; }

        /// <summary>
        /// The constructor does not set this, so it stays null until a caller assigns it.
        /// </summary>
        public BrokerageMetaDataDTO BrokerageMetaDataDTO { get; set; }
	}
}
