/*
 * Command carrying a package Guid; the identifier is only set at construction.
 */
using System;

namespace CalveTor.Nitrogen.Carbonite.Portable.Messages
{
	public class ClearPendingWorkflowsCommand
	{
		public Guid CarbonPackageId { get; private set; }

		public ClearPendingWorkflowsCommand(Guid carbonPackageId)
		{
			CarbonPackageId = carbonPackageId;
		}
	}
}
