/*
 * Converts a geolocator Position into the tracking Location DTO.
 */
using Plugin.Geolocator.Abstractions;

namespace CalveTor.Nitrogen.Common.Location.ExtensionMethods
{
    public static class PositionExtensionMethods
    {
        public static Contracts.Dtos.Location ToTrackingLocation(this Position position)
        {
            // The fields map one to one, except the timestamp, which is converted to UTC: 12:00 at
            // +02:00 is stored as 10:00 and the offset is dropped.
            return new Contracts.Dtos.Location
            {
                Latitude = position.Latitude,
                Longitude = position.Longitude,
                Altitude = position.Altitude,
                Accuracy = position.Accuracy,
                AltitudeAccuracy = position.AltitudeAccuracy,
                Heading = position.Heading,
                Speed = position.Speed,
                DateTime = position.Timestamp.UtcDateTime
            };
        }
    }
}
