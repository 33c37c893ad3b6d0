/*
 * Adds public fields Success and ErrorMessage beside the inherited IsSuccessful and UiMessage;
 * each pair is set independently.
 */
namespace Syretia.Cerium.Common.Messages.Responses
{
    public sealed class SendPolicyResponse : CeriumResponse
    {
        public bool Success;
        public string ErrorMessage;

        public SendPolicyResponse(System.Guid correlationId) : base(correlationId)
        {
        }

        public SendPolicyResponse()
        {
        }
    }
}
