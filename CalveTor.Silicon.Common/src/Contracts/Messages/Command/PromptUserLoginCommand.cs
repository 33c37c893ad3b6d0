namespace CalveTor.Silicon.Common.Contracts.Messages.Command
{
    /// <summary>
    /// Asks for the login to be shown.
    /// </summary>
    public class PromptUserLoginCommand
    {
    }
}
