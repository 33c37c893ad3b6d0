namespace CalveTor.Silicon.Common.Contracts.Messages.Command
{
    /// <summary>
    /// Asks for the PIN reset under way to be dropped.
    /// </summary>
    public class CancelPasswordResetCommand
    {
    }
}
