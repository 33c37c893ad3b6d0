/*
 * Sealed success event for linking a vehicle. It returns the person, vehicle and device-person
 * link ids and whether the vehicle is approved. With no parameterless constructor, it is built
 * only through this full constructor.
 */
using System;

namespace CalveTor.Neon.Common.Messages.Events.Provider
{
    public sealed class LinkVehicleSucceededEvent : Event
    {
        public LinkVehicleSucceededEvent(Guid personId, Guid vehicleId, Guid physicalDevicePersonLinkId, bool isApprovedVehicle, Guid correlationId)
            : base(correlationId)
        {
            PersonId = personId;
            VehicleId = vehicleId;
            IsApprovedVehicle = isApprovedVehicle;
            PhysicalDevicePersonLinkId = physicalDevicePersonLinkId;
        }

        public Guid PersonId { get; set; }
        public Guid VehicleId { get; set; }
        public Guid PhysicalDevicePersonLinkId { get; set; }
        public bool IsApprovedVehicle { get; set; }
    }
}
