/*
 * Data-contract point giving longitude, latitude and an optional name.
 */
using System.Runtime.Serialization;

namespace CalveTor.Neon.Common.Messages
{
	[DataContract]
	public sealed class LocationDto
	{
		#region Properties

		[DataMember]
		public double Longitude { get; set; }

		[DataMember]
		public double Latitude { get; set; }

		[DataMember]
		public string Name { get; set; }

		#endregion
	}
}
