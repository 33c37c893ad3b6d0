/*
 * Base for responses whose invoke name is derived from the runtime type. Its two constructors
 * forward to the matching Message constructors.
 */
using System;
using CalveTor.Neon.Common.Helpers;
using CalveTor.Neon.Common.Messages.Shared;

namespace CalveTor.Neon.Common.Messages.Responses
{
	public abstract class Response : Message
	{
		#region Properties

		/// <summary>
		/// Computed on every access from GetType(), so each subclass reports a name for its own
		/// concrete type without overriding this.
		/// </summary>
		public override string InvokeName => InvokeNameHelper.GetHubMethodName(GetType());

		#endregion

		#region Constructors

		public Response()
		{
		}

		public Response(Guid correlationId) : base(correlationId)
		{
		}

		#endregion
	}
}
