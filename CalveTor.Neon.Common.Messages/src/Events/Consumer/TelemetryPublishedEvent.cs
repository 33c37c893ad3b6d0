/*
 * Wraps a TelemetryDto as an event with a correlation id; it is obsolete as an error, so any
 * reference fails compilation.
 */
using System;
using CalveTor.Neon.Common.Messages.Dtos;

namespace CalveTor.Neon.Common.Messages.Events.Consumer
{
	[Obsolete("JAN 2018 - Moved from Neon to Cerium", true)]
	public sealed class TelemetryPublishedEvent : Event
	{
		public TelemetryPublishedEvent() { }

		public TelemetryPublishedEvent(TelemetryDto telemetry, System.Guid correlationId) : base(correlationId)
		{
			Telemetry = telemetry;
		}

		public TelemetryDto Telemetry { get; set; }
	}
}
