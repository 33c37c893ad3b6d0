/*
 * Runs workflows: lists those available, starts an instance, moves it forward or back one step,
 * and validates it.
 */
namespace CalveTor.Carbon
{
    using System.Collections.Generic;

    public interface IWorkflowEngine
    {
        IEnumerable<Workflow> AvailableWorkflows { get; }
        WorkflowInstance StartWorkflow(Workflow workflow);
        void AdvanceToNextStep(WorkflowInstance workflow);
        void BackToPreviousStep(WorkflowInstance workflow);
        ValidationReport Validate(WorkflowInstance workflow);
    }
}
