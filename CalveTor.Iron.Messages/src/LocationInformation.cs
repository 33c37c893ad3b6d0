/*
 * Carries one GPS fix as plain settable values: position, altitude, heading, speed and the time
 * the fix was taken.
 */
using System;

namespace CalveTor.Iron.Messages
{
    public sealed class LocationInformation
    {
        /// <summary>
        /// Leaves every number at zero and GpsTimestamp at DateTime.MinValue until set.
        /// </summary>
        public LocationInformation() { }

        public LocationInformation(Double latitude, Double longitude, Double altitude, Double heading,
            DateTime gpsTimestamp, Double speed)
        {
            Latitude = latitude;
            Longitude = longitude;
            Altitude = altitude;
            Heading = heading;
            GpsTimestamp = gpsTimestamp;
            Speed = speed;
        }

        public Double Latitude { get; set; }
        public Double Longitude { get; set; }
        public Double Altitude { get; set; }
        public Double Heading { get; set; }
        public DateTime GpsTimestamp { get; set; }
        public Double Speed { get; set; }
    }
}
