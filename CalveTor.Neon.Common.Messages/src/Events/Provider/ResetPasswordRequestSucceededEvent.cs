/*
 * Event with only a correlation id marking a successful password reset request.
 */
namespace CalveTor.Neon.Common.Messages.Events.Provider
{
	public class ResetPasswordRequestSucceededEvent : Event
	{
		public ResetPasswordRequestSucceededEvent(
			System.Guid correlationId) : base(correlationId)
		{ }
    }
}
