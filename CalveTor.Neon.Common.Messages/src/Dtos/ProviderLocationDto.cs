/*
 * Ties a provider person to a current location and to both a string device id and a logical device
 * Guid.
 */
using System;

namespace CalveTor.Neon.Common.Messages.Dtos
{
    public class ProviderLocationDto
    {
        public Guid ProviderPersonId { get; set; }
        public LocationDto CurrentLocation { get; set; }
        public string DeviceId { get; set; }
        public Guid LogicalDeviceId { get; set; }
    }
}
