/*
 * Asks for the policy information of one profile. The constructor puts ceriumProfileId between
 * logicalDeviceId and productPlatformId, unlike the base order, so positional callers must match
 * it.
 */
namespace Syretia.Cerium.Common.Messages.Requests
{
    public sealed class GetPolicyInformationRequest : CeriumRequest
    {
        public System.Guid CeriumProfileId { get; set; }

        public GetPolicyInformationRequest(
            string platformDeviceId,
            System.Guid logicalDeviceId,
            System.Guid ceriumProfileId,
            string productPlatformId) :
            base(platformDeviceId, logicalDeviceId, productPlatformId)
        {
            CeriumProfileId = ceriumProfileId;
        }

        /// <summary>
        /// Leaves CorrelationId as Guid.Empty.
        /// </summary>
        public GetPolicyInformationRequest()
        {
        }
    }
}
