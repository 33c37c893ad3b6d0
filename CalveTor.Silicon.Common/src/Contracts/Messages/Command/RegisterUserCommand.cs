using System;

namespace CalveTor.Silicon.Common.Contracts.Messages.Command
{
    /// <summary>
    /// Asks for the user's login to be made with the PIN.
    /// </summary>
    public class RegisterUserCommand
    {
        public RegisterUserCommand(Guid userId, string pin)
        {
            UserId = userId;
            Pin = pin;
        }

        public Guid UserId { get; private set; }

        public string Pin { get; private set; }
    }
}
