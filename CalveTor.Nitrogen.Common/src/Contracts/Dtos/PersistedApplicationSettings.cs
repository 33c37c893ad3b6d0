/*
 * Locally stored device settings. New instances default to Production and an empty
 * LogicalDeviceId, which ApplicationInformation fills in.
 */
using System;
using CalveTor.Nitrogen.Common.Data;

namespace CalveTor.Nitrogen.Common.Contracts.Dtos
{
	public class PersistedApplicationSettings
	{
		public Guid LogicalDeviceId { get; set; }

		public AppEnvironment Environment { get; set; }

		public PersistedApplicationSettings()
		{
			Environment = AppEnvironment.Production;
		}
	}
}
