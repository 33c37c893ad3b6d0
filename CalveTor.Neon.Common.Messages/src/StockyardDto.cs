/*
 * Data-contract stockyard with its id, name, free-text address and a location.
 */
using System;
using System.Runtime.Serialization;

namespace CalveTor.Neon.Common.Messages
{
	[DataContract]
	public sealed class StockyardDto
	{
		#region Properties

		[DataMember]
		public Guid StockyardId { get; set; }

		[DataMember]
		public string Name { get; set; }
		
		[DataMember]
		public string Address { get; set; }
		
		[DataMember]
		public LocationDto Location { get; set; }

		#endregion
	}
}
