/*
 * Carries only the operator status that applies after a change.
 */
using CalveTor.Neon.Common.Enums;

namespace CalveTor.Neon.Common.Messages.Dtos
{
	public sealed class TowOperatorStateChangedMessage
	{
		public TowOperatorStatus NewTowOperatorStatus { get; set; } 
	}
}
