/*
 * Event for a failed password reset request, carrying the user-facing fields of IHasUiMessage and
 * left unsealed.
 */
using CalveTor.Neon.Common.Messages.Shared;

namespace CalveTor.Neon.Common.Messages.Events.Provider
{
	public class ResetPasswordRequestFailedEvent : Event, IHasUiMessage
	{
		/// <summary>
		/// Only uiMessage and the correlation id are required; error code, heading and additional
		/// information default to null.
		/// </summary>
		public ResetPasswordRequestFailedEvent(
			string uiMessage,
			System.Guid correlationId,
			string uiErrorCode = null,
			string uiHeading = null,
			string uiAdditionalInformation = null)
            : base(correlationId)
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
