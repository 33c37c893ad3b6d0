/*
 * Data-contract driver and vehicle details keyed by a logical device id. The remaining members are
 * free-form strings, including the photo location, and nothing here checks their format or
 * emptiness.
 */
using System;
using System.Runtime.Serialization;

namespace CalveTor.Neon.Common.Messages
{
	[DataContract]
	public sealed class DriverDto
	{
		#region Properties

		[DataMember]
		public Guid LogicalDeviceId { get; set; }
		
		[DataMember]
		public string Name { get; set; }

		[DataMember] 
		public string LicensePlateNumber { get; set; }
		
		[DataMember]
		public string PhotoUrl { get; set; }
		
		[DataMember]
		public string VehicleMake { get; set; }
		
		[DataMember]
		public string VehicleModel { get; set; }
		
		[DataMember]
		public string VehicleColor { get; set; }

		#endregion
	}
}
