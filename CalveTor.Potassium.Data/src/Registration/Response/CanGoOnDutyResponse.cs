/*
 * Answers whether the person may go on duty and also carries the shared UI error fields.
 */
using System;

namespace CalveTor.Potassium.Data.Registration.Response
{
    public sealed class CanGoOnDutyResponse : MobileAppplicationResponse
    {
        public bool CanGoOnDuty { get; set; }

        public bool IsUnhandledException { get; set; }

        /// <summary>
        /// isUnhandledException comes first and the UI strings default to null, so a success reply
        /// needs only three arguments, for example (false, true, id). correlationId is passed in
        /// because the response base class, unlike the request base class, does not generate one.
        /// </summary>
        public CanGoOnDutyResponse(bool isUnhandledException, bool canGoOnDuty, Guid correlationId, string uiErrorCode = null, string uiHeading = null, string uiErrorMessage = null, string uiAdditionalInformation = null)
        {
            CanGoOnDuty = canGoOnDuty;
            CorrelationId = correlationId;
            UiErrorCode = uiErrorCode;
            UiHeading = uiHeading;
            UiAdditionalInformation = uiAdditionalInformation;
            UiErrorMessage = uiErrorMessage;
            IsUnhandledException = isUnhandledException;
        }

        public CanGoOnDutyResponse()
        {
        }
    }
}
