/*
 * A plain data contract with device and tracking request ids that does not derive from any event
 * base.
 */
using System;
using System.Runtime.Serialization;

namespace CalveTor.Neon.Common.Messages
{
	[DataContract]
	public sealed class TrackingRequestCancelledEvent
	{
		#region Properties

		[DataMember]
		public Guid LogicalDeviceId { get; set; }

		[DataMember]
		public Guid TrackingServiceRequestId { get; set; }

		#endregion
	}
}
