/*
 * Abstract base for every response, holding an id, correlation id and timestamp plus an abstract
 * invoke name. Only the correlation constructor fills these fields.
 */
using System;

namespace CalveTor.Neon.Common.Messages.Shared
{
	public abstract class Message
	{
		#region Properties

		public Guid Id { get; set; }

		public Guid CorrelationId { get; set; }

		public DateTimeOffset DateTimeOffset { get; set; }

		public abstract string InvokeName { get; }

		#endregion

		#region Constructors

		/// <summary>
		/// Sets nothing, so the id, correlation id and timestamp all stay at their defaults.
		/// </summary>
		protected Message()
		{
		}

		protected Message(Guid correlationId)
		{
			Id = Guid.NewGuid();

			// Guid.Empty is replaced with a new Guid, so after this constructor the correlation id
			// is never empty; any other value is kept.
			correlationId = correlationId == Guid.Empty ? Guid.NewGuid() : correlationId;
			CorrelationId = correlationId;

			// Uses local time with the machine's offset, not UTC.
			DateTimeOffset = DateTimeOffset.Now;
		}

		#endregion
	}
}
