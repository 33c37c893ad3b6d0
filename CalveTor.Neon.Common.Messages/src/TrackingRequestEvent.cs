/*
 * Abstract data-contract event carrying device and tracking request ids on top of the Event base.
 * Its only constructor takes a command id and passes it to that base, so each subclass must supply
 * one.
 */
using System;
using System.Runtime.Serialization;
using CalveTor.Neon.Common.Messages.Events;

namespace CalveTor.Neon.Common.Messages
{
	[DataContract]
	public abstract class TrackingRequestEvent : Event
	{
		#region Properties

		[DataMember]
		public Guid LogicalDeviceId { get; set; }

		[DataMember]
		public Guid TrackingServiceRequestId { get; set; }

		#endregion

		#region Constructors

		public TrackingRequestEvent(Guid commandId) : base(commandId)
		{
		}

		#endregion
	}
}
