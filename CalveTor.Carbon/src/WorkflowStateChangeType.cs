/*
 * Kinds of workflow state change, numbered from 1, so zero matches none.
 */
namespace CalveTor.Carbon
{
    public enum WorkflowStateChangeType
    {
        Initiated = 1,
        CurrentStepChanged = 2,
        Resumed = 3,
        Completed = 4
    }
}
