/*
 * Data contract describing a device's operating system, maker, model, device type and application
 * version; each of the six properties is a DataMember and so serializes under
 * DataContractSerializer.
 */
using System.Runtime.Serialization;

namespace CalveTor.Neon.Common.Messages.Dtos
{
	[DataContract]
	public sealed class DeviceInfoDto
	{
		[DataMember]
		public string OsPlatform { get; set; }

		[DataMember]
		public string OsVersion { get; set; }

		[DataMember]
		public string Manufacturer { get; set; }

		[DataMember]
		public string Model { get; set; }

		[DataMember]
		public string TypeOfDevice { get; set; }

		[DataMember]
		public string ApplicationVersion { get; set; }
	}
}
