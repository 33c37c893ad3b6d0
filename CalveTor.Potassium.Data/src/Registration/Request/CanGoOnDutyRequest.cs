/*
 * Asks whether a person may go on duty with a given vehicle. The full constructor passes the
 * device and app to the base class, which also stamps a new CorrelationId.
 */
using System;

namespace CalveTor.Potassium.Data.Registration.Request
{
    public sealed class CanGoOnDutyRequest : MobileAppplicationRequest
    {
        public Guid PersonId { get; set; }

        public Guid VehicleId { get; set; }

        public CanGoOnDutyRequest(string deviceId, MobileApplicationEnum mobileApplicationEnum, Guid personId, Guid vehicleId)
            : base(deviceId, mobileApplicationEnum)
        {
            PersonId = personId;
            VehicleId = vehicleId;
        }

        /// <summary>
        /// CorrelationId is still generated by the base constructor, while PersonId and VehicleId
        /// stay Guid.Empty.
        /// </summary>
        public CanGoOnDutyRequest()
        {
        }
    }
}
