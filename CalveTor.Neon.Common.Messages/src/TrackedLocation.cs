/*
 * Data-contract GPS fix with accuracy, altitude, heading, speed and a timestamp. All numeric
 * fields are doubles that default to 0, so an unset value is indistinguishable from a real zero.
 */
using System;
using System.Runtime.Serialization;

namespace CalveTor.Neon.Common.Messages
{
	[DataContract]
	public sealed class TrackedLocation
	{
		#region Properties

		[DataMember]
		public double Latitude { get; set; }

		[DataMember]
		public double Longitude { get; set; }

		[DataMember]
		public double Accuracy { get; set; }

		[DataMember]
		public double Altitude { get; set; }

		[DataMember]
		public double AltitudeAccuracy { get; set; }

		[DataMember]
		public double Heading { get; set; }

		[DataMember]
		public double Speed { get; set; }

		[DataMember]
		public DateTime GpsTimeStamp { get; set; }

		#endregion
	}
}
