/*
 * Server command publishing a telemetry DTO; it derives from Command directly rather than
 * DeviceOriginatingCommand and passes only the correlation id to its base.
 */
using CalveTor.Neon.Common.Messages.Dtos;
using System;

namespace CalveTor.Neon.Common.Messages.Commands.Server
{
	public class PublishTelemetryCommand : Command
	{
		public PublishTelemetryCommand(TelemetryDto telemetry, Guid correlationId = default(Guid))
			: base(correlationId)
		{
			Telemetry = telemetry;
		}

		public TelemetryDto Telemetry { get; set; }
	}
}
