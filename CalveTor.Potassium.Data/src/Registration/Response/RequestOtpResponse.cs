/*
 * Reports through OtpSentSuccessfully whether the one-time code was sent.
 */
namespace CalveTor.Potassium.Data.Registration.Response
{
    public sealed class RequestOtpResponse : MobileAppplicationResponse
    {
        public bool OtpSentSuccessfully { get; set; }
    }
}
