namespace CalveTor.Silicon.Common.Contracts.Messages.Event
{
    /// <summary>
    /// Sent when validate otp failed, with the message for the user.
    /// </summary>
    public class ValidateOTPFailureEvent
    {
        public ValidateOTPFailureEvent(string errorMessage)
        {
            ErrorMessage = errorMessage;
        }

        public string ErrorMessage { get; private set; }
    }
}
