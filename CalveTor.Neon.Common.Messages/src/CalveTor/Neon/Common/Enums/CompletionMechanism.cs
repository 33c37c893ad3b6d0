/*
 * Data-contract enum of what completed a request, defaulting to NotSet at zero.
 */
using System.Runtime.Serialization;

namespace CalveTor.Neon.Common.Enums
{
	[DataContract]
	public enum CompletionMechanism
	{
		[EnumMember]
		NotSet = 0,
		[EnumMember]
		ServiceProvider = 1,
		[EnumMember]
		Workflow = 2
	}
}
