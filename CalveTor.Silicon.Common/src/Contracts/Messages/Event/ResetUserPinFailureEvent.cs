namespace CalveTor.Silicon.Common.Contracts.Messages.Event
{
    /// <summary>
    /// Sent when reset user pin failed, with the message for the user.
    /// </summary>
    public class ResetUserPinFailureEvent
    {
        public ResetUserPinFailureEvent(string errorMessage)
        {
            ErrorMessage = errorMessage;
        }

        public string ErrorMessage { get; private set; }
    }
}
