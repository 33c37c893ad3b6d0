/*
 * Base class for every request in this namespace, holding the calling device, the app kind and a
 * correlation id.
 */
using System;

namespace CalveTor.Potassium.Data.Registration.Request
{
    public class MobileAppplicationRequest
    {
        public Guid CorrelationId { get; set; }

        public MobileApplicationEnum MobileApplicationEnum { get; set; }

        public string DeviceId { get; set; }

        public MobileAppplicationRequest(string deviceId, MobileApplicationEnum mobileApplicationEnum)
        {
            MobileApplicationEnum = mobileApplicationEnum;
            DeviceId = deviceId;
            // Both constructors give each new request its own Guid, so derived classes never need
            // to set it. Any later assignment to CorrelationId replaces it.
            CorrelationId = Guid.NewGuid();
        }

        /// <summary>
        /// Here MobileApplicationEnum stays NotSet (0) and DeviceId stays null.
        /// </summary>
        public MobileAppplicationRequest()
        {
            CorrelationId = Guid.NewGuid();
        }
    }
}
