/*
 * Response base that adds a service request id. The protected constructor sets it together with
 * the correlation fields.
 */
using System;

namespace CalveTor.Neon.Common.Messages.Responses
{
	public abstract class ServiceRequestResponse : Response
	{
		#region Properties

		public Guid ServiceRequestId { get; set; }

		#endregion

		#region Constructors

		/// <summary>
		/// Leaves ServiceRequestId as Guid.Empty and the base message fields at their defaults.
		/// </summary>
		public ServiceRequestResponse()
		{
		}

		protected ServiceRequestResponse(Guid serviceRequestId, Guid correlationId) : base(correlationId)
		{
			ServiceRequestId = serviceRequestId;
		}

		#endregion
	}
}
