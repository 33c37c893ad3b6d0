/*
 * Provider response returning one batch of message payloads with the last sequence number, a
 * more-batches flag and the server time. The full constructor validates its inputs, snapshots the
 * payloads into a read-only collection and passes the correlation id to the base. The
 * parameterless one gets a fresh correlation id through the base, but its payloads stay null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CalveTor.Beryllium.ArgumentValidation;
using CalveTor.Neon.Common.Messages.Dtos;

namespace CalveTor.Neon.Common.Messages.Responses.Provider
{
	public class GetMessageBatchResponse : Response
	{
		#region Properties

		public IEnumerable<ProviderMessagePayload> MessagePayloads { get; set; }

		public long LastSequenceNumber { get; set; }

		public bool HasMoreBatches { get; set; }

		public DateTimeOffset ServerTime { get; set; }

		#endregion

		#region Constructors

		/// <summary>
		/// Passing a new Guid means the base assigns an id, correlation id and timestamp, unlike
		/// the parameterless response constructors.
		/// </summary>
		public GetMessageBatchResponse() : base(Guid.NewGuid())
		{
		}

		public GetMessageBatchResponse(IEnumerable<ProviderMessagePayload> messagePayloads,
			long lastSequenceNumber,
			bool hasMoreBatches,
			DateTimeOffset serverTime,
			Guid correlationId)
			: base(correlationId)
		{
			// Validate arguments. 
			Validate.Argument(messagePayloads, nameof(messagePayloads)).IsNotNull()
				.AndArgument(lastSequenceNumber, nameof(lastSequenceNumber)).GreaterOrEqualThan(0L);

			// Copies with ToList and then wraps the copy, so the stored collection can't be cast
			// back and mutated, though the property setter can still replace it.
			MessagePayloads = new ReadOnlyCollection<ProviderMessagePayload>(messagePayloads.ToList());
			LastSequenceNumber = lastSequenceNumber;
			HasMoreBatches = hasMoreBatches;
			ServerTime = serverTime;
		}

		#endregion
	}
}
