/*
 * Data-contract enum of a request's state, backed by a byte, so any added value must stay within 0
 * to 255.
 */
using System.Runtime.Serialization;

namespace CalveTor.Neon.Common.Enums
{
	[DataContract]
	public enum RequestState : byte
	{
		[EnumMember]
		NotSet = 0,
		[EnumMember]
		New = 1,
		[EnumMember]
		Assigned = 2,
		[EnumMember]
		InProgress = 3,
		[EnumMember]
		Completed = 4,
		[EnumMember]
		Cancelled = 5
	}
}
