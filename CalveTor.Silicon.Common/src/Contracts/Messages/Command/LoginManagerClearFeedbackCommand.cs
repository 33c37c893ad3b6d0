namespace CalveTor.Silicon.Common.Contracts.Messages.Command
{
    /// <summary>
    /// Asks the login manager to clear its feedback text.
    /// </summary>
    public class LoginManagerClearFeedbackCommand
    {
    }
}
