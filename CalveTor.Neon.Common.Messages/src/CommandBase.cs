/*
 * Abstract base giving every command a settable id and timestamp.
 */
using System;

namespace CalveTor.Neon.Common.Messages
{
	public abstract class CommandBase
	{
		#region Properties

		public Guid CommandId { get; set; }

		public DateTimeOffset CommanDateTimeOffset { get; set; }

		#endregion
	}
}
