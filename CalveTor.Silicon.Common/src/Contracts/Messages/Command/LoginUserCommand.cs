using System;

namespace CalveTor.Silicon.Common.Contracts.Messages.Command
{
    /// <summary>
    /// Asks for a registered user to be logged in with the PIN.
    /// </summary>
    public class LoginUserCommand
    {
        public LoginUserCommand(Guid userId, string password)
        {
            UserId = userId;
            Password = password;
        }

        public Guid UserId { get; private set; }

        public string Password { get; private set; }
    }
}
