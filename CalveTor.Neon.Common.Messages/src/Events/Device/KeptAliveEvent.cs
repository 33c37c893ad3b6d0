/*
 * Event with only a correlation id and no payload of its own.
 */
namespace CalveTor.Neon.Common.Messages.Events.Device
{
	public class KeptAliveEvent : Event
	{
		public KeptAliveEvent(System.Guid correlationId) : base(correlationId)
		{ }
	}
}
