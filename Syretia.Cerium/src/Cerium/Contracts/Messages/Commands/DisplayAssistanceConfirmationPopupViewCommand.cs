/*
 * Carries an assistance action item together with the vehicle and the location chosen for it to
 * whichever subscriber shows the confirmation popup; it only stores the three values and exposes
 * them read-only.
 */
using Syretia.Cerium.Contracts.Dtos;

namespace Syretia.Cerium.Contracts.Messages.Commands
{
    /// <summary>
    /// Asks for the confirmation popup of an assistance request.
    /// </summary>
    public class DisplayAssistanceConfirmationPopupViewCommand
    {
        /// <summary>
        /// None of the arguments is checked, so a null vehicle or location passes through
        /// unchanged.
        /// </summary>
        public DisplayAssistanceConfirmationPopupViewCommand(RequestAssistanceActionItem requestActionItem, Vehicle selectedVehicle, AddressLocation selectedLocation)
        {
            RequestActionItem = requestActionItem;
            SelectedVehicle = selectedVehicle;
            SelectedLocation = selectedLocation;
        }

        public RequestAssistanceActionItem RequestActionItem { get; }

        public Vehicle SelectedVehicle { get; }

        public AddressLocation SelectedLocation { get; }
    }
}
