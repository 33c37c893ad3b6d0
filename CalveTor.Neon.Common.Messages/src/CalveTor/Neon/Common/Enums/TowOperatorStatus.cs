/*
 * Data-contract enum of a tow operator's duty and job status; System is imported for the Obsolete
 * attribute.
 */
using System;
using System.Runtime.Serialization;

namespace CalveTor.Neon.Common.Enums
{
	[DataContract]
	public enum TowOperatorStatus
	{
		[EnumMember]
		OffDuty = 0,
		[EnumMember]
		OnDuty = 1,
		[EnumMember]
		EnRoute = 2,
		[EnumMember]
		InProgress = 3,
		[EnumMember]
		OnScene = 4,

		/// <summary>
		/// Obsolete as an error, so code naming TowLoaded fails to compile, while the member and
		/// its value 5 stay defined.
		/// </summary>
		[EnumMember, Obsolete("2016 - This should be removed as devices will no longer send it on the next release", true)]
		TowLoaded = 5,

		[EnumMember]
		InTow = 6,

		[EnumMember]
		BusyHandlingNewJobOffer = 7
	}
}
