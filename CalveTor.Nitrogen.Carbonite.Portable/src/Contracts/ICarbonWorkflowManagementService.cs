/*
 * Contract for storing workflows and tracking their uploads. A workflow still in progress is
 * addressed by model package id and initiation name, and once captured it is addressed by its
 * instance id. CarbonWorkflowItemMeta carries the data for starting, completing and saving state.
 * Upload progress is recorded per workflow and per upload item, and there are members for picking
 * the next item to upload, gathering statistics, pruning old uploads and moving data to a SQL
 * store.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CalveTor.Nitrogen.Carbonite.Portable.Dtos;

namespace CalveTor.Nitrogen.Carbonite.Portable.Contracts
{
	public interface ICarbonWorkflowManagementService
	{
		InProgressCarbonWorkflowItem GetInProgressWorkflow(Guid modelPackageId, string workflowInitiationName);
		void StartWorkflow(CarbonWorkflowItemMeta dto);
		void AbandonInProgressWorkflow(Guid modelPackageId, string workflowInitiationName);
		void WorkflowCapturingCompleted(CarbonWorkflowItemMeta dto);
		void WorkflowUploaded(Guid workflowInstanceId);
		string GetWorkflowInstanceStateJson(Guid modelPackageId, string workflowInitiationName);
		CarbonWorkflowItem GetCarbonWorkflowItem(Guid workflowInstanceId);
		void UpdateOrCreateWorkflowInstanceState(CarbonWorkflowItemMeta dto, string stateJson);
		/// <summary>
		/// stateMessage is null unless a caller passes one.
		/// </summary>
		void UpdateWorkflowItemState(Guid workflowInstanceId, CarbonWorkflowItemState state, string stateMessage = null);
		void UpdateWorkflowUploadItemState(Guid workflowInstanceId, Guid uploadItemId, CarbonUploadItemState state);
		/// <summary>
		/// Applies a single state to every listed upload item of one workflow in one call.
		/// </summary>
		void UpdateWorkflowUploadItemsState(Guid workflowInstanceId, List<Guid> uploadItemIds, CarbonUploadItemState state);
		CarbonWorkflowItem GetNextCarbonWorkflowItemForUpload();
		List<CarbonWorkflowItem> GetCarbonWorkflowItemsForUploadView();
		Task ConvertToSqlStore();
		Task RestoreSqlStoreFromFolderAsync();
		CarbonWorkflowUploadStatistics GetCarbonWorkflowUploadStatistics();
		void RemoveOldUploadedItems();
		void LogWorkflowStatistics();
	}
}
