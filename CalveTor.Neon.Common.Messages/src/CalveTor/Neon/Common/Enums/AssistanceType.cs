/*
 * Data-contract enum of assistance kinds; every member is serializable and has a fixed numeric
 * value.
 */
using System.Runtime.Serialization;

namespace CalveTor.Neon.Common.Enums
{
	[DataContract]
	public enum AssistanceType
	{
		[EnumMember]
		RoadsideAssist = 0,
		[EnumMember]
		FamilyRun = 1,
		[EnumMember]
		FirstCab = 2,
		[EnumMember]
		DriveAssist = 3,

	}
}
