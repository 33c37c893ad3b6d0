/*
 * Adds nothing to CeriumResponse, so the outcome is read from IsSuccessful and UiMessage alone.
 */
namespace Syretia.Cerium.Common.Messages.Responses
{
    public sealed class CancelAssistanceResponse : CeriumResponse
    {
        public CancelAssistanceResponse(System.Guid correlationId) : base(correlationId)
        {
        }

        public CancelAssistanceResponse()
        {
        }
    }
}
