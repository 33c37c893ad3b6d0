/*
 * Data-contract customer details sent as plain strings with no format checks. The date of birth is
 * nullable, so a missing value is serialized as null rather than as DateTime.MinValue.
 */
using System;
using System.Runtime.Serialization;

namespace CalveTor.Neon.Common.Messages
{
	[DataContract]
	public sealed class CustomerDto
	{
		#region Properties

		[DataMember]
		public string FirstName { get; set; }
		
		[DataMember]
		public string Surname{ get; set; }
		
		[DataMember]
		public string EmailAddress { get; set; }
		
		[DataMember]
		public string MobileNumber { get; set; }
		
		[DataMember]
		public string IdentificationNumber{ get; set; }
		
		[DataMember]
		public DateTime? DateOfBirth{ get; set; }

		#endregion
	}
}
