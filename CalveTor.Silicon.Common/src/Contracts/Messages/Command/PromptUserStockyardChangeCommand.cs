namespace CalveTor.Silicon.Common.Contracts.Messages.Command
{
    /// <summary>
    /// Asks for the user to be offered a choice of stockyard.
    /// </summary>
    public class PromptUserStockyardChangeCommand
    {
    }
}
