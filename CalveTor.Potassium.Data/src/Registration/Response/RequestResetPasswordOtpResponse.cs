/*
 * Reports through OtpSentSuccessfully whether the password-reset one-time code was sent.
 */
namespace CalveTor.Potassium.Data.Registration.Response
{
    public sealed class RequestResetPasswordOtpResponse : MobileAppplicationResponse
    {
        public bool OtpSentSuccessfully { get; set; }
    }
}
