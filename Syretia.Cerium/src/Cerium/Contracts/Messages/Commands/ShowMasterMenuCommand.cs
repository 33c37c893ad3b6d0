namespace Syretia.Cerium.Contracts.Messages.Commands
{
    /// <summary>
    /// Opens the master menu.
    /// </summary>
    public class ShowMasterMenuCommand
    {
    }
}
