/*
 * Base class for every response here. It has no constructor, so CorrelationId is Guid.Empty and
 * the UI strings are null until they are set.
 */
using System;

namespace CalveTor.Potassium.Data.Registration.Response
{
    public class MobileAppplicationResponse
    {
        public Guid CorrelationId { get; set; }

        public string UiErrorMessage { get; set; }

        public string UiHeading { get; set; }

        public string UiAdditionalInformation { get; set; }

        public string UiErrorCode { get; set; }
    }
}
