using Syretia.Cerium.Contracts.Dtos;

namespace Syretia.Cerium.Contracts.Messages.Events
{
    /// <summary>
    /// The service and vehicle of an assistance request have been chosen.
    /// </summary>
    public class ActionItemDataCollectionCompletedEvent
    {
        public ActionItemDataCollectionCompletedEvent(RequestAssistanceActionItem actionItem, Vehicle selectedVehicle)
        {
            ActionItem = actionItem;
            SelectedVehicle = selectedVehicle;
        }

        public RequestAssistanceActionItem ActionItem { get; }

        public Vehicle SelectedVehicle { get; }
    }
}
