/*
 * Plain input record naming a workflow instance, used by the CarbonWorkflowItem and
 * InProgressCarbonWorkflowItem constructors.
 */
using System;
using SQLite;

namespace CalveTor.Nitrogen.Carbonite.Portable.Dtos
{
    public class CarbonWorkflowItemMeta
    {
        public string WorkflowInitiationName { get; set; }
        public string DisplayName { get; set; }
        public Guid ModelPackageId { get; set; }
        public Guid WorkflowInitiationId { get; set; }
        public Guid WorkflowInstanceId { get; set; }
    }
}
