namespace CalveTor.Nitrogen.Common.Contracts.Messages.Commands
{
    /// <summary>
    /// Asks the usability service to open the application's store page.
    /// </summary>
    public class OpenStoreFrontCommand
    {
    }
}
