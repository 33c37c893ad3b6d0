/*
 * Data-contract enum of how an offer was declined, NotSet by default.
 */
using System.Runtime.Serialization;

namespace CalveTor.Neon.Common.Enums
{
	[DataContract]
	public enum DeclineMechanism
	{
		[EnumMember]
		NotSet = 0,
		[EnumMember]
		User = 1,
		[EnumMember]
		Automatic = 2,
	}
}
