using Syretia.Cerium.Contracts.Dtos;

namespace Syretia.Cerium.Contracts.Messages.Commands
{
    /// <summary>
    /// Starts the workflow of an action item, for the vehicle chosen with it (null when none was).
    /// </summary>
    public class InvokeWorkFlowItemCommand
    {
        public InvokeWorkFlowItemCommand(WorkflowActionItem workflowActionItem, Vehicle selectedVehicle)
        {
            WorkflowActionItem = workflowActionItem;
            SelectedVehicle = selectedVehicle;
        }

        public WorkflowActionItem WorkflowActionItem { get; }

        public Vehicle SelectedVehicle { get; }
    }
}
