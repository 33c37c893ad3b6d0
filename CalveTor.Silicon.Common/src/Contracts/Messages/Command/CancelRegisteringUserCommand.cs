namespace CalveTor.Silicon.Common.Contracts.Messages.Command
{
    /// <summary>
    /// Asks for the registration under way to be dropped.
    /// </summary>
    public class CancelRegisteringUserCommand
    {
    }
}
