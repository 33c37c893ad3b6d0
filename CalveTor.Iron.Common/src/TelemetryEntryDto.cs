/*
 * Flattens a ServiceProviderTrackingMessage into a telemetry record and turns it back into a
 * DeviceStateStreamEvent. The message constructor copies identifiers and status and joins the
 * enabled connection types with "|". It then either copies the location or zeroes every location
 * field and sets HasLocationInformation to false. ToDeviceStateStreamEvent reads that flag to
 * decide between building a LocationInformation and passing null, so a record with no location
 * never produces zero coordinates downstream.
 */
using System;
using System.Linq;
using CalveTor.Iron.Messages;
using CalveTor.Neon.Common.Messages;

namespace CalveTor.Iron.Common
{
    public class TelemetryEntryDto
    {
        /// <summary>
        /// Assumes location data is present, so a record filled through setters reports
        /// HasLocationInformation true unless it is set otherwise.
        /// </summary>
        public TelemetryEntryDto()
        {
            this.HasLocationInformation = true;
        }

        public TelemetryEntryDto(ServiceProviderTrackingMessage message)
        {
            // ToUniversalTime treats a DeviceTime of Unspecified kind as local time, so the result
            // shifts by the machine's offset.
            this.UtcDateTime = message.DeviceTime.ToUniversalTime();
            this.LogicalDeviceId = message.LogicalDeviceId;
            this.DeviceId = message.DeviceId;
            // Stores the enum's numeric value; ToDeviceStateStreamEvent casts it back to
            // TowOperatorStatus.
            this.TowOperatorStatusId = (int)message.OperatorStatus;
            this.PersonId = message.PersonId;
            this.VehicleId = message.VehicleId;
            this.PhysicalDevicePersonLinkId = message.PhysicalDevicePersonLinkId;
            this.DispatchId = message.DispatchId;
            this.ActiveNodeId = message.ActiveNodeId;
            this.IsConnected = message.IsConnected;
            if (message.ConnectionTypesEnabled != null)
            {
                // Entries A and B become "A|B"; when the collection is null the property stays
                // null.
                this.ConnectionTypesEnabled = string.Join("|", message.ConnectionTypesEnabled);
            }

            if (message.Location != null)
            {
                this.HasLocationInformation = true;
                this.Latitude = message.Location.Latitude;
                this.Longitude = message.Location.Longitude;
                this.Accuracy = message.Location.Accuracy;
                this.Altitude = message.Location.Altitude;
                this.AltitudeAccuracy = message.Location.AltitudeAccuracy;
                this.Heading = message.Location.Heading;
                this.Speed = message.Location.Speed;
                this.GpsTimestamp = message.Location.GpsTimeStamp;
            }
            else
            {
                this.HasLocationInformation = false;
                // The zeroes act as placeholders only, since HasLocationInformation false keeps
                // them out of ToDeviceStateStreamEvent.
                this.Latitude = 0;
                this.Longitude = 0;
                this.Altitude = 0;
                this.Heading = 0;
                this.Speed = 0;
                this.Accuracy = 0;
                this.AltitudeAccuracy = 0;
                // Falls back to the raw DeviceTime, not the UTC-converted value stored in
                // UtcDateTime.
                this.GpsTimestamp = message.DeviceTime;
            }
        }

        public DateTime UtcDateTime { get; set; }

        public DateTime GpsTimestamp { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public double Altitude { get; set; }

        public double Heading { get; set; }

        public double Speed { get; set; }

        public double Accuracy { get; set; }

        public double AltitudeAccuracy { get; set; }

        public bool HasLocationInformation { get; set; }

        public Guid LogicalDeviceId { get; set; }

        public int TowOperatorStatusId { get; set; }

        public string DeviceId { get; set; }

        public Guid PersonId { get; set; }

        public Guid VehicleId { get; set; }

		public Guid PhysicalDevicePersonLinkId { get; set; }
        
		public Guid? DispatchId { get; set; }

        public Guid? ActiveNodeId { get; set; }

        public string ConnectionTypesEnabled { get; set; }

        public bool IsConnected { get; set; }

        public DeviceStateStreamEvent ToDeviceStateStreamEvent(Guid correlationId)
        {
            // Only latitude, longitude, altitude, heading, GPS timestamp and speed reach
            // LocationInformation. Accuracy, AltitudeAccuracy, IsConnected and
            // ConnectionTypesEnabled are not passed on.
            return new DeviceStateStreamEvent(correlationId, DeviceId, LogicalDeviceId, UtcDateTime, (TowOperatorStatus)TowOperatorStatusId, HasLocationInformation ? new LocationInformation(Latitude, Longitude, Altitude, Heading, GpsTimestamp, Speed) : null, VehicleId, PersonId, PhysicalDevicePersonLinkId, ActiveNodeId, DispatchId);
        }
    }
}
