/*
 * Carries a profile Guid and an Otp string; CorrelationId starts as Guid.Empty.
 */
namespace Syretia.Cerium.Common.Messages.Requests
{
    public sealed class SubmitOtpVerificationRequest : CeriumRequest
    {
        public System.Guid CeriumProfileId { get; set; }
        public string Otp { get; set; }
    }
}
