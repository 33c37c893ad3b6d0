namespace CalveTor.Silicon.Common.Contracts.Messages.Command
{
    /// <summary>
    /// Asks for the release notes to be shown.
    /// </summary>
    public class DisplayReleaseNotesCommand
    {
    }
}
