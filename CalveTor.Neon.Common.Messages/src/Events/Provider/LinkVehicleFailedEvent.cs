/*
 * Failure event for linking a vehicle, carrying user-facing text in the IHasUiMessage shape. The
 * message and correlation id are required, and the error code, heading and additional information
 * default to null. There is no parameterless constructor.
 */
using System;
using CalveTor.Neon.Common.Messages.Shared;

namespace CalveTor.Neon.Common.Messages.Events.Provider
{
    public class LinkVehicleFailedEvent : Event, IHasUiMessage
    {
        public LinkVehicleFailedEvent(string uiMessage, Guid correlationId,
            string uiErrorCode = null, string uiHeading = null, string uiAdditionalInformation = null)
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
