using System;
using System.Runtime.Serialization;
using CalveTor.Neon.Common.Enums;

namespace CalveTor.Neon.Common.Messages
{
	/// <summary>
	/// Data transfer object used to transmit telemetry data (GPS etc)
	/// for events that we want to track.
	/// </summary>
	// ReSharper disable once ClassNeverInstantiated.Global
	[DataContract]
	public class TelemetryDto
	{
		#region Properties

		/// <summary>
		/// One position sample from a device, together with the operator status.
		/// </summary>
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
		/// The status as text, carried alongside the enum OperatorStatus below; both are sent.
		/// </summary>
		[DataMember]
		public string TowOperatorStatus { get; set; }

		/// <summary>
		/// Fully qualified because the string property above has the same name as the enum type.
		/// </summary>
		[DataMember]
		public Enums.TowOperatorStatus OperatorStatus { get; set; }

		#endregion
	}
}
