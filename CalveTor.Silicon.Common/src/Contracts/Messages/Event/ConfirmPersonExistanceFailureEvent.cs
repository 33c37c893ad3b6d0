namespace CalveTor.Silicon.Common.Contracts.Messages.Event
{
    /// <summary>
    /// Sent when confirm person existance failed, with the message for the user.
    /// </summary>
    public class ConfirmPersonExistanceFailureEvent
    {
        public ConfirmPersonExistanceFailureEvent(string errorMessage)
        {
            ErrorMessage = errorMessage;
        }

        public string ErrorMessage { get; private set; }
    }
}
