/*
 * Data-contract enum of reasons a request was completed; zero is NotSet, which is what an unset
 * property of this type holds.
 */
using System.Runtime.Serialization;

namespace CalveTor.Neon.Common.Enums
{
	[DataContract]
	public enum CompletionReason
	{
		[EnumMember]
		NotSet = 0,
		[EnumMember]
		Other = 1,
		[EnumMember]
		AllWorkflowsCompleted = 2,
		[EnumMember]
		AdvisedByCallCentreToComplete = 3,
		[EnumMember]
		NoLongerWithVehicleOrClient = 4
	}
}
