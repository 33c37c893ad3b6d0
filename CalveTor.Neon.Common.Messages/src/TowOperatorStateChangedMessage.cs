/*
 * Carries a single new tow operator status value.
 */
using CalveTor.Neon.Common.Enums;

namespace CalveTor.Neon.Common.Messages
{
	public sealed class TowOperatorStateChangedMessage
	{
		#region Properties

		public TowOperatorStatus NewTowOperatorStatus { get; set; }

		#endregion
	}
}
