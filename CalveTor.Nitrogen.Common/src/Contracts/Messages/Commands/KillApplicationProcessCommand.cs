namespace CalveTor.Nitrogen.Common.Contracts.Messages.Commands
{
    /// <summary>
    /// Asks the platform to end the application's process.
    /// </summary>
    public class KillApplicationProcessCommand
    {
    }
}
