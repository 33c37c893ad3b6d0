/*
 * Event telling a consumer device that its service request was completed, with the user-facing
 * fields of IHasUiMessage and the location where completion happened. Marked obsolete as an error,
 * so any reference fails to compile.
 */
using System;
using CalveTor.Neon.Common.Messages.Dtos;
using CalveTor.Neon.Common.Messages.Shared;
using Calvetor.Neon.Common.Messages.Dtos;

namespace CalveTor.Neon.Common.Messages.Events.Consumer
{
	[Obsolete("JAN 2018 - Moved from Neon to Cerium", true)]
	public sealed class ServiceRequestCompletedEvent : ServiceRequestEvent, IHasUiMessage
	{
		public ServiceRequestCompletedEvent() { }

		/// <summary>
		/// completionLocation is required and stored unchecked, so null is accepted; error code,
		/// heading and additional information default to null.
		/// </summary>
		public ServiceRequestCompletedEvent(
			System.Guid serviceRequestId,
			string deviceId,
			string uiMessage,
			LocationDto completionLocation,
			System.Guid correlationId,
			string uiErrorCode = null,
			string uiHeading = null,
			string uiAdditionalInformation = null) : base(serviceRequestId, deviceId, correlationId)
		{
			UiHeading = uiHeading;
			UiErrorCode = uiErrorCode;
			UiAdditionalInformation = uiAdditionalInformation;
			UiMessage = uiMessage;
			CompletionLocation = completionLocation;
		}

		public string UiMessage { get; set; }
		public string UiErrorCode { get; set; }
		public string UiHeading { get; set; }
		public string UiAdditionalInformation { get; set; }

		public LocationDto CompletionLocation { get; set; }
	}
}
