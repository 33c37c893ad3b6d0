/*
 * Data contract for one telemetry sample from a device: position, altitude, heading and speed,
 * with both a UTC time and a separate GPS timestamp.
 */
using CalveTor.Neon.Common.Enums;
using System;
using System.Runtime.Serialization;

namespace CalveTor.Neon.Common.Messages.Dtos
{
	[DataContract]
	public class TelemetryDto
	{
		[DataMember]
		public Guid LogicalDeviceId { get; set; }

		[DataMember]
		public string DeviceId { get; set; }

		[DataMember]
		public double Latitude { get; set; }

		[DataMember]
		public double Longitude { get; set; }

		[DataMember]
		public double Altitude { get; set; }

		[DataMember]
		public double Heading { get; set; }

		[DataMember]
		public double Speed { get; set; }

		[DataMember]
		public DateTime UtcDateTime { get; set; }

		[DataMember]
		public DateTime GpsTimestamp { get; set; }

		/// <summary>
		/// Status travels twice, as free text here and as the enum below; nothing in this class
		/// keeps the two in agreement.
		/// </summary>
		[DataMember]
		public string TowOperatorStatus { get; set; }

		[DataMember]
		public TowOperatorStatus OperatorStatus { get; set; }
	}
}
