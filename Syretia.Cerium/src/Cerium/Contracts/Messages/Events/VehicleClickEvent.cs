using Syretia.Cerium.Contracts.Dtos;

namespace Syretia.Cerium.Contracts.Messages.Events
{
    /// <summary>
    /// A vehicle was tapped in a vehicle selection.
    /// </summary>
    public class VehicleClickEvent
    {
        public VehicleClickEvent(Vehicle vehicle)
        {
            Vehicle = vehicle;
        }

        public Vehicle Vehicle { get; }
    }
}
