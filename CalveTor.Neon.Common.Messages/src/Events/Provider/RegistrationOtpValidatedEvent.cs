/*
 * Holds two registration events. OTP validation reports whether the person already has a login,
 * along with the username and names, and sign-in account creation reports the username. Both pass
 * the correlation id to Event and have no parameterless constructor.
 */
namespace CalveTor.Neon.Common.Messages.Events.Provider
{
	public sealed class RegistrationOtpValidatedEvent : Event
	{
		public RegistrationOtpValidatedEvent(bool hasLogin, string username, string firstName, string surname, System.Guid correlationId) : base(correlationId)
		{
			HasLogin = hasLogin;
            Username = username;
            FirstName = firstName;
            Surname = surname;
        }

		public bool HasLogin { get; set; }
		public string Username { get; set; }
		public string FirstName { get; set; }
		public string Surname { get; set; }
    }

	public sealed class RegistrationSignInAccountCreatedEvent : Event
	{
		public RegistrationSignInAccountCreatedEvent(string username, System.Guid correlationId) : base(correlationId)
		{
			Username = username;
        }

		public string Username { get; set; }
    }
}
