/*
 * One tracking report from a provider's device: string and logical device ids, device-side time,
 * operator status, a tracked location with GPS details, the person, vehicle and subject ids, and
 * the sampling strategy in use.
 */
using CalveTor.Neon.Common.Enums;
using System;
using System.Runtime.Serialization;
namespace CalveTor.Neon.Common.Messages.Dtos
{
	public sealed class ServiceProviderTrackingMessage
	{
		[DataMember]
		public string DeviceId { get; set; }

		[DataMember]
		public Guid LogicalDeviceId { get; set; }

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
		/// Nullable, unlike the other Guid ids, so a report with no active node can be told apart.
		/// </summary>
		[DataMember]
		public Guid? ActiveNodeId { get; set; }

		[DataMember]
		public TelemetrySamplingStrategy SamplingStrategy { get; set; }

		/// <summary>
		/// Also nullable, so a report need not belong to a dispatch.
		/// </summary>
		[DataMember]
		public Guid? DispatchId { get; set; }
	}
}
