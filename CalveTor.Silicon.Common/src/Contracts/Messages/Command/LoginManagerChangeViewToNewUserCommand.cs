namespace CalveTor.Silicon.Common.Contracts.Messages.Command
{
    /// <summary>
    /// Asks the login manager to show the registration of a new user.
    /// </summary>
    public class LoginManagerChangeViewToNewUserCommand
    {
    }
}
