/*
 * Data-contract enum of reasons given when a request is cancelled. NotSet is zero, so an
 * unassigned property reads as NotSet, and the other reasons run from one to eleven with no gaps.
 */
using System.Runtime.Serialization;

namespace CalveTor.Neon.Common.Enums
{
	[DataContract]
	public enum CancellationReason
	{
		[EnumMember]
		NotSet = 0,
		[EnumMember]
		AcceptanceTimeout = 1,
		[EnumMember]
		TransferJob = 2,
		[EnumMember]
		Other = 3,
		[EnumMember]
		NotMyArea = 4,
		[EnumMember]
		ClientSelfAssisted = 5,
		[EnumMember]
		IncorrectService = 6,
		[EnumMember]
		AnotherServiceProviderAssisted = 7,
		[EnumMember]
		IncorrectDetailsSupplied = 8,
		[EnumMember]
		ApplicationFailure = 9,
		[EnumMember]
		TooFar = 10,
		[EnumMember]
		VehicleDrivable = 11,
	}
}
