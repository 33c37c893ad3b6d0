/*
 * Event that carries a message string along with the correlation id.
 */
namespace CalveTor.Neon.Common.Messages.Events.Device
{
	public class PongEvent : Event
	{
		public PongEvent(string message, System.Guid correlationId) : base(correlationId)
		{
			Message = message;
		}

		public string Message { get; set; }
	}
}
