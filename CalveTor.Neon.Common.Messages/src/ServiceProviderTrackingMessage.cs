/*
 * A provider device's tracking snapshot: device and person ids, operator status, location,
 * sampling strategy, optional node and dispatch ids, and connection state. The properties carry
 * DataMember markers but the class has no DataContract attribute.
 */
using System;
using System.Runtime.Serialization;
using CalveTor.Neon.Common.Enums;

namespace CalveTor.Neon.Common.Messages
{
	public sealed class ServiceProviderTrackingMessage
	{
		#region Properties

		[DataMember]
		public string DeviceId { get; set; }

		[DataMember]
		public Guid LogicalDeviceId { get; set; }

		[DataMember]
		public Guid PhysicalDevicePersonLinkId { get; set; }

		/// <summary>
		/// A plain DateTime, so its Kind travels with it and isn't normalized here.
		/// </summary>
		[DataMember]
		public DateTime DeviceTime { get; set; }

		[DataMember]
		public TowOperatorStatus OperatorStatus { get; set; }

		[DataMember]
		public TrackedLocation Location { get; set; }

		[DataMember]
		public string OxygenSubjectId { get; set; }

		[DataMember]
		public Guid PersonId { get; set; }

		[DataMember]
		public Guid VehicleId { get; set; }

		/// <summary>
		/// ActiveNodeId and DispatchId are nullable, so absence is null rather than Guid.Empty.
		/// </summary>
		[DataMember]
		public Guid? ActiveNodeId { get; set; }

		[DataMember]
		public TelemetrySamplingStrategy SamplingStrategy { get; set; }

		[DataMember]
		public Guid? DispatchId { get; set; }

		/// <summary>
		/// May be null; nothing here creates the list.
		/// </summary>
		[DataMember]
		public System.Collections.Generic.List<string> ConnectionTypesEnabled { get; set;}

		[DataMember]
		public bool IsConnected { get; set;}

		#endregion
	}
}
