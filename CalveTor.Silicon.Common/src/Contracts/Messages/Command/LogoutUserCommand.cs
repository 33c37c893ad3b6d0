namespace CalveTor.Silicon.Common.Contracts.Messages.Command
{
    /// <summary>
    /// Asks for the logged-in user to be logged out.
    /// </summary>
    public class LogoutUserCommand
    {
    }
}
