/*
 * Carries brokerage and profile Guids; with only the implicit constructor, CorrelationId stays
 * Guid.Empty until assigned.
 */
namespace Syretia.Cerium.Common.Messages.Requests
{
    public sealed class AssistanceRequestStateRequest : CeriumRequest
    {
        public System.Guid BrokerageId { get; set; }
        public System.Guid CeriumProfileId { get; set; }
    }
}
