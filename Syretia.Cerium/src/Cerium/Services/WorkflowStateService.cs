using Syretia.Cerium.Contracts;

namespace Syretia.Cerium.Services
{
    /// <summary>
    /// Whether a workflow is open, so that a second one is not started over it.
    /// </summary>
    public class WorkflowStateService : IWorkflowStateService
    {
        public bool IsBusyWithWorkflow { get; set; }
    }
}
