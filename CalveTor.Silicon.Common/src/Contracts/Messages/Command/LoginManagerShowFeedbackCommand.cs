namespace CalveTor.Silicon.Common.Contracts.Messages.Command
{
    /// <summary>
    /// Asks the login manager to show feedback text.
    /// </summary>
    public class LoginManagerShowFeedbackCommand
    {
        public LoginManagerShowFeedbackCommand(string feedbackMessage)
        {
            FeedbackMessage = feedbackMessage;
        }

        public string FeedbackMessage { get; private set; }
    }
}
