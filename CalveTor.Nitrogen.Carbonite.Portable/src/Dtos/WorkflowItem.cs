/*
 * Storable record of a workflow run as it moves through its states. The constructor starts it
 * InProgress and stamps DateStarted. Completed then moves it to PendingUpload, drops its saved
 * partial state and stamps DateCompleted. Uploaded finally sets Uploaded and stamps DateUploaded.
 * Id, State and Type are computed from the stored fields.
 */
using System;
using CalveTor.Nitrogen.Common;
using SQLite;

namespace CalveTor.Nitrogen.Carbonite.Portable.Dtos
{
    public class WorkflowItem : IPersistable
    {
        public Guid ModelPackageId { get; set; }
        public Guid WorkflowInitiationId { get; set; }
        public string WorkflowInitiationName { get; set; }
        public Guid WorkflowInstanceId { get; set; }

        public WorkflowItemState WorkflowItemState { get; set; }
        public string IncompleteWorkflowInstanceStateJson { get; set; }

        public string DisplayName { get; set; }
        
        public DateTimeOffset DateStarted { get; set; }
        public DateTimeOffset DateCompleted { get; set; }
        public DateTimeOffset DateUploaded { get; set; }
        public Guid Id => WorkflowInstanceId;
        public string State => WorkflowItemState.ToString();
        public string Type => BuildType(ModelPackageId, WorkflowInitiationName);

        public WorkflowItem() { }

        /// <summary>
        /// IncompleteWorkflowInstanceStateJson stays null here and is filled by callers while the
        /// workflow is in progress.
        /// </summary>
        public WorkflowItem(Guid modelPackageId, Guid workflowInitiationId, Guid workflowInstanceId, string workflowInitiationName, string displayName )
        {
            WorkflowInitiationName = workflowInitiationName;
            ModelPackageId = modelPackageId;
            WorkflowInitiationId = workflowInitiationId;
            WorkflowInstanceId = workflowInstanceId;
            WorkflowItemState = WorkflowItemState.InProgress;
            DisplayName = displayName;
            DateStarted = DateTimeOffset.Now;
        }

        /// <summary>
        /// Setting the JSON to null discards the saved mid-run state, because a completed workflow
        /// has nothing left to resume.
        /// </summary>
        internal void Completed()
        {
            WorkflowItemState = WorkflowItemState.PendingUpload;
            IncompleteWorkflowInstanceStateJson = null;
            DateCompleted = DateTimeOffset.Now;
        }

        /// <summary>
        /// Sets the state and time only; DateCompleted and the other fields keep their values.
        /// </summary>
        internal void Uploaded()
        {
            WorkflowItemState = WorkflowItemState.Uploaded;
            DateUploaded = DateTimeOffset.Now;
        }

        /// <summary>
        /// Gives the same "{guid}-{name}" format as CarbonWorkflowItem.BuildType, with the Guid in
        /// hyphenated form.
        /// </summary>
        internal static string BuildType(Guid modelPackageId, string workflowInitiationName)
        {
            return $"{modelPackageId}-{workflowInitiationName}";
        }
    }
}
