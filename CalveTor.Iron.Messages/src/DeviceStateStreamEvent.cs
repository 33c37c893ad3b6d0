using System;

namespace CalveTor.Iron.Messages
{
    /// <summary>
    /// External message should use Value Object constructs internally, but we need really simple primitive data types here.
    /// </summary>
    public sealed class DeviceStateStreamEvent : Event
    {
        /// <summary>
        /// Every parameterless instance gets its own new correlation id, not the caller's.
        /// </summary>
        public DeviceStateStreamEvent() : base(Guid.NewGuid()) { }

        /// <summary>
        /// All identifiers pass through unchecked: DeviceId may be null and a Guid may be empty.
        /// </summary>
        public DeviceStateStreamEvent(Guid correlationId,
                                      string deviceId,
                                      Guid logicalDeviceId,
                                      DateTime utcDateTime,
                                      TowOperatorStatus operatorStatus,
                                      LocationInformation locationInformation,
                                      Guid vehicleId,
                                      Guid personId,
                                      Guid physicalDevicePersonLinkId,
                                      Guid? activeNodeId,
                                      Guid? dispatchId) : base(correlationId)
        {
            // Assignment order does not matter; each argument maps to exactly one property.
            DeviceId = deviceId;
            UtcDateTime = utcDateTime;
            OperatorStatus = operatorStatus;
            LocationInformation = locationInformation;
            LogicalDeviceId = logicalDeviceId;
            PersonId = personId;
            VehicleId = vehicleId;
            PhysicalDevicePersonLinkId = physicalDevicePersonLinkId;
            ActiveNodeId = activeNodeId;
            DispatchId = dispatchId;
        }

        /// <summary>
        /// LogicalDeviceId and DeviceId are separate fields: one is a Guid, the other a free
        /// string.
        /// </summary>
        public Guid LogicalDeviceId { get; set; }
        public string DeviceId { get; set; }
        /// <summary>
        /// The name promises UTC, but the DateTime Kind is never checked or converted, so callers
        /// must pass a UTC value.
        /// </summary>
        public DateTime UtcDateTime { get; set; }
        public TowOperatorStatus OperatorStatus { get; set; }
        /// <summary>
        /// May be null; nothing here requires a position.
        /// </summary>
        public LocationInformation LocationInformation { get; set; }

        /// <summary>
        /// The "responsible" person who owns the device, ie John Q Public's iPhone
        /// </summary>
        public Guid PersonId { get; set; }

        /// <summary>
        /// Current VehicleId the Device is attached to
        /// </summary>
        public Guid VehicleId { get; set; }

        /// <summary>
        /// The "which" Device that THIS device is "is"
        /// Tells us from what computer this message came from :)
        /// </summary>
        public Guid PhysicalDevicePersonLinkId { get; set; }

        /// <summary>
        /// Optional
        /// When logging in that tells us what dispatch the tow truck belongs to. Duplicated code *wah wah* but correct
        /// Same goes for the dispatchId, when logging in it's null, but during a towing operation we'll have value
        /// </summary>
        public Guid? ActiveNodeId { get; set; }
        /// <summary>
        /// Null while logging in and set during a tow, the same as ActiveNodeId.
        /// </summary>
        public Guid? DispatchId { get; set; }
    }
}
