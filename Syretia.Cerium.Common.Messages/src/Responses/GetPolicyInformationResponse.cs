/*
 * Returns a PolicyDto plus a separate IsPolicyActive flag; PolicyDto also carries IsActive, and
 * nothing here ties the two together.
 */
using Syretia.Cerium.Common.Messages.Dtos;

namespace Syretia.Cerium.Common.Messages.Responses
{
    public sealed class GetPolicyInformationResponse : CeriumResponse
    {
        public PolicyDto Policy { get; set; }
        public bool IsPolicyActive { get; set; }

        public GetPolicyInformationResponse(System.Guid correlationId) : base(correlationId)
        {
        }

        public GetPolicyInformationResponse()
        {
        }
    }
}
