namespace CalveTor.Silicon.Common.Contracts.Messages.Event
{
    /// <summary>
    /// Sent when request pin reset otp failed, with the message for the user.
    /// </summary>
    public class RequestPinResetOtpFailureEvent
    {
        public RequestPinResetOtpFailureEvent(string errorMessage)
        {
            ErrorMessage = errorMessage;
        }

        public string ErrorMessage { get; private set; }
    }
}
