namespace CalveTor.Silicon.Common.Contracts.Messages.Event
{
    /// <summary>
    /// Sent when request pin reset otp success.
    /// </summary>
    public class RequestPinResetOtpSuccessEvent
    {
    }
}
