/*
 * Data contract for a longitude and latitude point; no range checks are applied.
 */
using System.Runtime.Serialization;

namespace CalveTor.Neon.Common.Messages.Dtos
{
	[DataContract]
	public sealed class LocationDto
	{
		[DataMember]
		public double Longitude { get; set; }

		[DataMember]
		public double Latitude { get; set; }
	}
}
