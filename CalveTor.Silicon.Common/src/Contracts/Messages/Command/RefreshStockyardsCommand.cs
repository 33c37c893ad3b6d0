namespace CalveTor.Silicon.Common.Contracts.Messages.Command
{
    /// <summary>
    /// Asks for the logged-in user's stockyards to be read again from the server.
    /// </summary>
    public class RefreshStockyardsCommand
    {
    }
}
