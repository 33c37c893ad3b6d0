/*
 * Base for every response here, carrying the CorrelationId, a success flag and a UI message.
 */
namespace Syretia.Cerium.Common.Messages.Responses
{
    public class CeriumResponse
    {
        public System.Guid CorrelationId { get; set; }
        public bool IsSuccessful { get; set; }
        public string UiMessage { get; set; }

        public CeriumResponse(System.Guid correlationId)
        {
            // Only CorrelationId is set; IsSuccessful stays false and UiMessage null until a
            // caller assigns them.
            CorrelationId = correlationId;
        }

        public CeriumResponse()
        {
        }
    }
}
