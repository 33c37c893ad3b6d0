/*
 * SQLite-mapped record of a workflow that has started but not yet finished. It keeps the
 * identifying ids, the display name and serialized JSON state, along with start, completion and
 * upload times. The meta constructor fills in identity and start data only.
 */
using System;
using CalveTor.Nitrogen.Oxide;
using SQLite;

namespace CalveTor.Nitrogen.Carbonite.Portable.Dtos
{
    public class InProgressCarbonWorkflowItem
    {

        #region General Data for listing (Display Data)

        /// <summary>
        /// As the primary key, a workflow instance can have at most one row, so storing a second
        /// item with the same id clashes with the existing row.
        /// </summary>
        [PrimaryKey]
        public Guid WorkflowInstanceId { get; set; }
        public Guid ModelPackageId { get; set; }
        public Guid WorkflowInitiationId { get; set; }
        public string WorkflowInitiationName { get; set; }
        public string IncompleteWorkflowInstanceStateJson { get; set; }

        public string DisplayName { get; set; }

        #endregion
        
        public DateTimeOffset DateStarted { get; set; }
        public DateTimeOffset DateCompleted { get; set; }
        public DateTimeOffset DateUploaded { get; set; }

        public string StartedBySubjectId { get; set; }
        public string OutputParametersJson { get; set; }

        /// <summary>
        /// This constructor leaves every property at its default, for code that fills the
        /// properties afterwards.
        /// </summary>
        public InProgressCarbonWorkflowItem() { }

        public InProgressCarbonWorkflowItem(CarbonWorkflowItemMeta dto)
        {
            WorkflowInitiationName = dto.WorkflowInitiationName;
            ModelPackageId = dto.ModelPackageId;
            WorkflowInitiationId = dto.WorkflowInitiationId;
            WorkflowInstanceId = dto.WorkflowInstanceId;
            DisplayName = dto.DisplayName;
            DateStarted = DateTimeOffset.Now;
            // The subject id is read from Oxide at construction, so it records whoever is logged
            // in at that moment; the JSON fields and the completion and upload dates stay unset.
            StartedBySubjectId = Oxide.Oxide.LoggedInSubjectId;
        }
    }
}
