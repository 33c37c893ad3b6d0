/*
 * Provider response carrying a list of dispatch preferences. The parameterless constructor sets
 * nothing, leaving the list null and the message id fields at their defaults. The correlation
 * constructor fills those fields through the base.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalveTor.Neon.Common.Messages.Dtos;

namespace CalveTor.Neon.Common.Messages.Responses.Provider
{
	public sealed class DispatchPreferenceResponse : Response
	{
		#region Properties

		public IEnumerable<DispatchPreferenceDto> DispatchPreferences { get; set; }

		#endregion

		#region Constructors

		public DispatchPreferenceResponse()
		{
		}

		public DispatchPreferenceResponse(Guid correlationId, IEnumerable<DispatchPreferenceDto> dispatchPreferences)
			: base(correlationId)
		{
			// A null argument becomes an empty list, and any other sequence is copied, so later
			// changes to the caller's sequence don't reach this response.
			DispatchPreferences = (dispatchPreferences ?? Enumerable.Empty<DispatchPreferenceDto>()).ToList();
		}

		#endregion
	}
}
