/*
 * Response type with no members of its own; only the correlation constructor fills the base
 * message fields.
 */
using System;

namespace CalveTor.Neon.Common.Messages.Responses.Provider
{
	public class LongRunningResponse : Response
	{
		#region Constructors

		public LongRunningResponse()
		{
		}

		public LongRunningResponse(Guid correlationId) : base(correlationId)
		{
		}

		#endregion
	}
}
