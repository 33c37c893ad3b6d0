/*
 * Base for every request here, carrying device and product platform identifiers plus a
 * CorrelationId. CeriumResponse subclasses take a correlation id in their constructors, so a
 * response can carry a request's id.
 */
namespace Syretia.Cerium.Common.Messages.Requests
{
    public class CeriumRequest
    {
        public System.Guid CorrelationId { get; set; }

        public string PlatformDeviceId { get; set; }

        public System.Guid LogicalDeviceId { get; set; }

        public string ProductPlatformId { get; set; }

        public CeriumRequest(string platformDeviceId, System.Guid logicalDeviceId, string productPlatformId)
        {
            PlatformDeviceId = platformDeviceId;
            LogicalDeviceId = logicalDeviceId;
            ProductPlatformId = productPlatformId;
            // Only this constructor generates a fresh CorrelationId; the parameterless one, and
            // every subclass that calls it, leaves it Guid.Empty.
            CorrelationId = System.Guid.NewGuid();
        }

        public CeriumRequest()
        {
        }
    }
}
