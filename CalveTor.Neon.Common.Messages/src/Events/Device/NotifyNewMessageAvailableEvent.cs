/*
 * Event that points a device at a new message by sequence number, naming the device by both string
 * id and logical Guid.
 */
using System;

namespace CalveTor.Neon.Common.Messages.Events.Device
{
	public class NotifyNewMessageAvailableEvent : Event
	{
		public NotifyNewMessageAvailableEvent(
			long sequenceNumber,
			string deviceId,
			Guid logicalDeviceId,
			Guid correlationId)
			: base(correlationId)
		{
			SequenceNumber = sequenceNumber;
			DeviceId = deviceId;
			LogicalDeviceId = logicalDeviceId;
		}

		/// <summary>
		/// Unlike most parameterless constructors in this code, this one passes a fresh
		/// Guid.NewGuid() as correlation id.
		/// </summary>
		public NotifyNewMessageAvailableEvent() : base(Guid.NewGuid()) { }

		public long SequenceNumber { get; set; }
		public string DeviceId { get; set; }
		public Guid LogicalDeviceId { get; set; }
	}
}
