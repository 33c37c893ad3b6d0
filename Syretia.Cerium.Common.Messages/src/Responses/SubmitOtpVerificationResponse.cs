/*
 * Returns Username and Password strings alongside CeriumResponse's correlation id, success flag
 * and UI message.
 */
namespace Syretia.Cerium.Common.Messages.Responses
{
    public sealed class SubmitOtpVerificationResponse : CeriumResponse
    {
        public string Username { get; set; }
        public string Password { get; set; }

        public SubmitOtpVerificationResponse()
        {
        }

        public SubmitOtpVerificationResponse(System.Guid correlationId) : base(correlationId)
        {
        }
    }
}
