/*
 * Command base adding device and tracking request ids to the inherited command fields.
 */
using System;

namespace CalveTor.Neon.Common.Messages
{
	public abstract class TrackingRequestCommandBase : CommandBase
	{
		#region Properties

		public Guid LogicalDeviceId { get; set; }
		
		public Guid TrackingServiceRequestId { get; set; }

		#endregion
	}
}
