/*
 * Holds a provider's device and person ids, the location stored as AcceptedAtLocation, and name,
 * photo URL and phone number as plain settable properties.
 */
using System;

namespace CalveTor.Neon.Common.Messages.Dtos
{
    public sealed class ProviderDto
    {
        public string ProviderDeviceId { get; set; }
        public Guid ProviderPersonId { get; set; }
        public LocationDto AcceptedAtLocation { get; set; }
        public string FullName { get; set; }
        public string PhotoUrl { get; set; }
        public string TelephoneNumber { get; set; }
    }
}
