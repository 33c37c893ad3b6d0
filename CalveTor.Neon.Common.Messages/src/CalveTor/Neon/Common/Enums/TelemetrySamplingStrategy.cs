/*
 * Data-contract enum of two telemetry sampling strategies, with Stationary as the zero default.
 */
using System.Runtime.Serialization;

namespace CalveTor.Neon.Common.Enums
{
	[DataContract]
	public enum TelemetrySamplingStrategy : int
	{
		[EnumMember]
		Stationary = 0,
		[EnumMember]
		Moving = 1
	}
}
