/*
 * Event telling a consumer device that a service request failed, carrying the user-facing fields
 * of IHasUiMessage. Its Obsolete attribute has error set to true, so any code that references the
 * type fails to compile.
 */
using System;
using CalveTor.Neon.Common.Messages.Shared;
using Calvetor.Neon.Common.Messages.Dtos;

namespace CalveTor.Neon.Common.Messages.Events.Consumer
{
	[Obsolete("JAN 2018 - Moved from Neon to Cerium", true)]
	public class RequestServiceFailedEvent : ServiceRequestEvent, IHasUiMessage
	{
		public RequestServiceFailedEvent() { }

		/// <summary>
		/// Only uiMessage is required; error code, heading and additional information default to
		/// null, and the three ids go to ServiceRequestEvent.
		/// </summary>
		public RequestServiceFailedEvent(System.Guid serviceRequestId, 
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

		public string UiMessage { get; set; }
		public string UiErrorCode { get; set; }
		public string UiHeading { get; set; }
		public string UiAdditionalInformation { get; set; }
	}
}
