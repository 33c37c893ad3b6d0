/*
 * Asks for one profile's policy to be sent. Like GetPolicyInformationRequest, its constructor
 * takes ceriumProfileId third and forwards the other identifiers to CeriumRequest, which generates
 * the CorrelationId.
 */
namespace Syretia.Cerium.Common.Messages.Requests
{
    public sealed class SendPolicyRequest : CeriumRequest
    {
        public System.Guid CeriumProfileId { get; set; }


        public SendPolicyRequest(
            string platformDeviceId,
            System.Guid logicalDeviceId, 
            System.Guid ceriumProfileId,
            string productPlatformId) :
            base(platformDeviceId, logicalDeviceId, productPlatformId)
        {
            CeriumProfileId = ceriumProfileId;
        }

        public SendPolicyRequest()
        {
        }
    }
}
