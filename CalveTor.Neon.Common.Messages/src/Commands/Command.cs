/*
 * Abstract base for commands; InvokeName is computed by InvokeNameHelper.GetHubMethodName from the
 * concrete runtime type, not from this base.
 */
using System;
using CalveTor.Neon.Common.Helpers;
using CalveTor.Neon.Common.Messages.Shared;

namespace CalveTor.Neon.Common.Messages.Commands
{
	public abstract class Command : Message
	{
		public Command() { }

		protected Command(Guid correlationId) : base(correlationId) { }

		public override string InvokeName => InvokeNameHelper.GetHubMethodName(GetType());
	}
}
