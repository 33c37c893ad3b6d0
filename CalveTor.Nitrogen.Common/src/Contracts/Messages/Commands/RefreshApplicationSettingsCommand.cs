namespace CalveTor.Nitrogen.Common.Contracts.Messages.Commands
{
    /// <summary>
    /// Asks for the settings blob to be read again from the server.
    /// </summary>
    public class RefreshApplicationSettingsCommand
    {
    }
}
