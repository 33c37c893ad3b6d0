namespace CalveTor.Nitrogen.Common.Contracts.Messages.Commands
{
    /// <summary>
    /// Asks the usability service to check the application now.
    /// </summary>
    public class CheckApplicationUsabilityCommand
    {
    }
}
