/*
 * Groups the service-bus and blob-store sections that the two FromTokenConfiguration factories
 * copy out.
 */
using CalveTor.Beryllium.ArgumentValidation;

namespace CalveTor.Carbon.Transfer.Client
{
    public sealed class SasTokenConfiguration
    {
        public ServiceBusSasTokenConfiguration ServiceBusSasTokenConfiguration { get; set; }
        public BlobStoreSasTokenConfiguration BlobStoreSasTokenConfiguration { get; set; }
    }
}
