namespace CalveTor.Silicon.Common.Contracts.Messages.Event
{
    /// <summary>
    /// Sent when register user failed, with the message for the user.
    /// </summary>
    public class RegisterUserFailureEvent
    {
        public RegisterUserFailureEvent(string errorMessage)
        {
            ErrorMessage = errorMessage;
        }

        public string ErrorMessage { get; private set; }
    }
}
