/*
 * A tracking request event whose only constructor hands its command id straight to the base class.
 */
using System;
using System.Runtime.Serialization;

namespace CalveTor.Neon.Common.Messages
{
	[DataContract]
	public sealed class CancelledTrackingRequestEvent : TrackingRequestEvent
	{
		public CancelledTrackingRequestEvent(Guid commandId) : base(commandId)
		{
		}
	}
}
