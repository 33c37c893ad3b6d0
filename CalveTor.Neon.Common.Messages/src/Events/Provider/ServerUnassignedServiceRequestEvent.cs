/*
 * Provider-side event withdrawing a server assignment, carrying the user-facing fields of
 * IHasUiMessage and brokerage metadata. Accept dispatches to the matching Visit overload after
 * checking the visitor, in plain and result-returning forms.
 */
using CalveTor.Beryllium.ArgumentValidation;
using CalveTor.Neon.Common.Messages.Shared;
using Calvetor.Neon.Common.Messages.Dtos;

namespace CalveTor.Neon.Common.Messages.Events.Provider
{
	public class ServerUnassignedServiceRequestEvent : ServiceRequestEvent, IProviderEvent, IHasUiMessage
	{
		public ServerUnassignedServiceRequestEvent() { }

		/// <summary>
		/// Only uiMessage is required; error code, heading and additional information default to
		/// null.
		/// </summary>
		public ServerUnassignedServiceRequestEvent(
			System.Guid serviceRequestId,
			string deviceId,
			string uiMessage,
			System.Guid correlationId,
			string uiErrorCode = null,
			string uiHeading = null,
			string uiAdditionalInformation = null) : base(serviceRequestId, deviceId, correlationId)
		{
			UiHeading = uiHeading;
			UiErrorCode = uiErrorCode;
			UiAdditionalInformation = uiAdditionalInformation;
			UiMessage = uiMessage;
		}

		public void Accept(IProviderEventVisitor visitor)
		{
			ArgumentValidations.IsNotNull(
					Validate.Argument(visitor, nameof(visitor)));

			visitor.Visit(this);
		}

		/// <summary>
		/// Makes the same visitor check, then returns the typed visitor's result for this event.
		/// </summary>
		public T Accept<T>(IProviderEventVisitor<T> visitor)
		{
			ArgumentValidations.IsNotNull(
					Validate.Argument(visitor, nameof(visitor)));

			return visitor.Visit(this);
		}

		public string UiMessage { get; set; }
		public string UiErrorCode { get; set; }
		public string UiHeading { get; set; }
		public string UiAdditionalInformation { get; set; }
        /// <summary>
        /// The constructor does not set this, so it stays null until a caller assigns it.
        /// </summary>
        public BrokerageMetaDataDTO BrokerageMetaDataDTO { get; set; }
	}
}
