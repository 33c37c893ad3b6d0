using Syretia.Cerium.Contracts.Dtos;
using Syretia.Samarium.ViewModels;

namespace Syretia.Samarium.Messaging.Messages
{
    /// <summary>
    /// The member chose a workflow to run from the action list, and for which vehicle (null when none).
    /// </summary>
    public class StartWorkFlowMessage
    {
        public StartWorkFlowMessage(ViewableActionItem actionable, Vehicle selectedVehicle)
        {
            Actionable = actionable;
            SelectedVehicle = selectedVehicle;
        }

        public ViewableActionItem Actionable { get; }

        public Vehicle SelectedVehicle { get; }
    }
}
