/*
 * Event telling a provider device that accepting a service request failed, with text for the user.
 * The message and correlation id are required, while the error code, heading and additional
 * information default to null. Accept hands the event to a provider visitor.
 */
using System;
using CalveTor.Beryllium.ArgumentValidation;
using CalveTor.Neon.Common.Messages.Shared;
using Calvetor.Neon.Common.Messages.Dtos;
namespace CalveTor.Neon.Common.Messages.Events.Provider
{
    public class AcceptServiceRequestFailedEvent : ServiceRequestEvent, IHasUiMessage, IProviderEvent
    {
        public AcceptServiceRequestFailedEvent()
        {
        }

        public AcceptServiceRequestFailedEvent(Guid serviceRequestId, string deviceId, string uiMessage, Guid correlationId,
            string uiErrorCode = null, string uiHeading = null, string uiAdditionalInformation = null)
            : base(serviceRequestId, deviceId, correlationId)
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

        /// <summary>
        /// The visitor argument is checked by the not-null validation. Visit(this) is then bound at
        /// compile time to the visitor overload for this concrete type.
        /// </summary>
        public void Accept(IProviderEventVisitor visitor)
        {
            Validate.Argument(visitor, "visitor").IsNotNull();
            visitor.Visit(this);
        }

        /// <summary>
        /// Same dispatch as above, but it returns whatever the visitor's typed overload produces.
        /// </summary>
        public T Accept<T>(IProviderEventVisitor<T> visitor)
        {
            Validate.Argument(visitor, "visitor").IsNotNull();
            return visitor.Visit(this);
        }
        /// <summary>
        /// Neither constructor sets this, so it stays null until a caller assigns it.
        /// </summary>
        public BrokerageMetaDataDTO BrokerageMetaDataDTO { get; set; }
    }
}
