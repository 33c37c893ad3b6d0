/*
 * Carries brokerage and profile Guids for a cancellation; with no explicit constructor,
 * CorrelationId is Guid.Empty unless assigned.
 */
namespace Syretia.Cerium.Common.Messages.Requests
{
    public sealed class CancelAssistanceRequest : CeriumRequest
    {
        public System.Guid BrokerageId { get; set; }
        public System.Guid CeriumProfileId { get; set; }
    }
}
