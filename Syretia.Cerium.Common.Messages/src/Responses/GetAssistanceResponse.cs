/*
 * Returns identifiers for the case and case service, their references, and the brokerage Guid.
 * Built with a correlation id, everything else stays default, IsSuccessful false included, until
 * assigned.
 */
namespace Syretia.Cerium.Common.Messages.Responses
{
    public sealed class GetAssistanceResponse : CeriumResponse
    {
        public System.Guid CaseId { get; set; }
        public System.Guid CaseServiceId { get; set; }
        public string Reference { get; set; }
        public string CaseServiceReference { get; set; }
        public System.Guid BrokerageId { get; set; }

        public GetAssistanceResponse(System.Guid correlationId) : base(correlationId)
        {
        }

        public GetAssistanceResponse()
        {
        }
    }
}
