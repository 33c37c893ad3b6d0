namespace CalveTor.Silicon.Common.Contracts.Messages.Command
{
    /// <summary>
    /// Asks the login manager to show the PIN reset.
    /// </summary>
    public class LoginManagerChangeViewToResetPasswordCommand
    {
    }
}
