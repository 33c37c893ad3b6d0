/*
 * Data contract for one GPS fix with coordinates, altitude, heading, speed and GPS timestamp;
 * ServiceProviderTrackingMessage uses it as Location.
 */
using System;
using System.Runtime.Serialization;

namespace CalveTor.Neon.Common.Messages.Dtos
{
	[DataContract]
	public sealed class TrackedLocation
	{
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
		public DateTime GpsTimeStamp { get; set; }
	}
}
