/*
 * Completed workflow together with its list of files to upload, and the progress data tracked
 * while they upload. The constructor builds it from a CarbonWorkflowItemMeta in the PendingUpload
 * state and derives its storage container name. Uploaded moves it to Uploaded. Update merges newer
 * data from another copy of the same workflow, both the root fields and each upload item. Id,
 * State and Type are computed from other fields rather than stored separately.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using CalveTor.Nitrogen.Common;
using SQLite;
using CalveTor.Nitrogen.Oxide;

namespace CalveTor.Nitrogen.Carbonite.Portable.Dtos
{
    public class CarbonWorkflowItem : IPersistable
    {
        public Guid WorkflowInstanceId { get; set; }
        public Guid ModelPackageId { get; set; }
        public Guid WorkflowInitiationId { get; set; }
        public string WorkflowInitiationName { get; set; }
        public CarbonWorkflowItemState WorkflowItemState { get; set; }
        public string DisplayName { get; set; }
        public string ContainerName { get; set; }
        public string StateMessage { get; set; }
        public int ProgressPercentage { get; set; }
        public DateTimeOffset DateCompleted { get; set; }
        public DateTimeOffset DateUploaded { get; set; }
        public List<CarbonUploadItem> UploadItems  { get; set; }
        /// <summary>
        /// Id is the workflow instance id, so ContainerName and the persisted identity both follow
        /// WorkflowInstanceId.
        /// </summary>
        public Guid Id => WorkflowInstanceId;
        public string State => WorkflowItemState.ToString();
        /// <summary>
        /// Type joins the package Guid and the initiation name, for example
        /// "&lt;guid&gt;-Inspection" for the name "Inspection".
        /// </summary>
        public string Type => BuildType(ModelPackageId, WorkflowInitiationName);

        public CarbonWorkflowItem() { }

        public CarbonWorkflowItem(CarbonWorkflowItemMeta dto, List<CarbonUploadItem> uploadItems ) {

            // From DTO
            WorkflowInitiationName = dto.WorkflowInitiationName;
            ModelPackageId = dto.ModelPackageId;
            WorkflowInitiationId = dto.WorkflowInitiationId;
            WorkflowInstanceId = dto.WorkflowInstanceId;
            // This step relies on WorkflowInstanceId being set on the line above, because Id reads
            // it; the "D" format gives "wf-" followed by the hyphenated 36-character Guid.
            ContainerName = string.Format(CultureInfo.InvariantCulture, "wf-{0}", Id.ToString("D"));
            WorkflowItemState = CarbonWorkflowItemState.PendingUpload;
            DisplayName = dto.DisplayName;
            UploadItems = uploadItems;
            // DateCompleted is stamped with local time and offset at creation, not taken from the
            // DTO.
            DateCompleted = DateTimeOffset.Now;
        }

        /// <summary>
        /// Clearing StateMessage removes any earlier error or progress text once the upload is
        /// marked done.
        /// </summary>
        internal void Uploaded()
        {
            WorkflowItemState = CarbonWorkflowItemState.Uploaded;
            StateMessage = null;
            DateUploaded = DateTimeOffset.Now;
        }

        /// <summary>
        /// Guid interpolation uses the hyphenated "D" form, so the result has the form
        /// "{guid}-{name}"; a null name leaves a trailing hyphen.
        /// </summary>
        internal static string BuildType(Guid modelPackageId, string workflowInitiationName)
        {
            return $"{modelPackageId}-{workflowInitiationName}";
        }

        /// <summary>
        /// UploadItems must be non-null, because counting over a null list throws.
        /// </summary>
        public int GetCountOfUploadItemInState(CarbonUploadItemState state)
        {
            return UploadItems.Count(u => u.UploadState == state);
        }

        /// <summary>
        /// Every root field is overwritten from existingItem, and then the upload items are merged:
        /// incoming items are matched to local ones, and local items with no incoming match are
        /// kept.
        /// </summary>
        internal void Update(CarbonWorkflowItem existingItem)
        {
            // Update the root item
            WorkflowItemState = existingItem.WorkflowItemState;
            StateMessage = existingItem.StateMessage;
            ProgressPercentage = existingItem.ProgressPercentage;
            DateCompleted = existingItem.DateCompleted;
            DateUploaded = existingItem.DateUploaded;
            DisplayName = existingItem.DisplayName;
            ContainerName = existingItem.ContainerName;
            ModelPackageId = existingItem.ModelPackageId;
            WorkflowItemState = existingItem.WorkflowItemState;
            WorkflowInitiationId = existingItem.WorkflowInitiationId;
            WorkflowInstanceId = existingItem.WorkflowInstanceId;
            WorkflowInitiationName = existingItem.WorkflowInitiationName;

            // Update sub states
            foreach (var existingUploadItem in existingItem.UploadItems)
            {
                // A local item matches on the same Id or an equal Path (ordinal comparison);
                // SingleOrDefault throws if more than one local item matches.
                var existingLocalUploadItem =
                    UploadItems.SingleOrDefault(u => u.Id == existingUploadItem.Id || u.Path.Equals(existingUploadItem.Path));
                // When there is no match, the incoming object itself is appended to UploadItems
                // rather than a copy.
                if (existingLocalUploadItem == null)
                {
                    // We have a new update item in the progress item
                    UploadItems.Add(existingUploadItem);
                }
                else
                {
                    existingLocalUploadItem.Update(existingUploadItem);
                }
            }
        }
    }
}
