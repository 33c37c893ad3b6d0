/*
 * Names the person whose link to the calling device is to be deactivated. The device itself is
 * identified by the inherited DeviceId.
 */
using System;

namespace CalveTor.Potassium.Data.Registration.Request
{
    public sealed class DeactivatePhysicalDevicePersonLinkRequest : MobileAppplicationRequest
    {
        public Guid PersonId { get; set; }

        public DeactivatePhysicalDevicePersonLinkRequest(string deviceId, MobileApplicationEnum mobileApplicationEnum, Guid personId)
            : base(deviceId, mobileApplicationEnum)
        {
            PersonId = personId;
        }

        public DeactivatePhysicalDevicePersonLinkRequest()
        {
        }
    }
}
