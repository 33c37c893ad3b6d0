/*
 * Contract for the service that lists workflows and builds a StartableWorkflowViewModel from a
 * workflow name or an initiation id. It also clears cached data items and reports the current
 * location and whether a refresh is running.
 */
using System;
using System.Collections.Generic;
using CalveTor.Carbon;
using CalveTor.Nitrogen.Carbonite.Portable.ViewModels;
using CalveTor.Nitrogen.Common.Location.Contracts;

namespace CalveTor.Nitrogen.Carbonite.Portable.Contracts
{
	public interface ICarbonModelService
	{
		ICollection<IWorkflowListItem> AllWorkflows { get; }
		string GetWorkflowsLoadedAboutInfo();
		/// <summary>
		/// When carbonPackageId is omitted, it is Guid.Empty.
		/// </summary>
		StartableWorkflowViewModel GetStartableWorkflowViewModel(string workflowName, Guid carbonPackageId = new Guid());
		StartableWorkflowViewModel GetStartableWorkflowViewModel(Guid workflowInitiationId, Guid carbonPackageId);
		void ClearCachedDataItems();
		ITrackingLocation CurrentLocation { get; }
		bool IsBusyRefreshing { get; }
	}
}
