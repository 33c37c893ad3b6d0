/*
 * Plain location value that implements both location interfaces. Its two static factories copy an
 * interface instance into a new Location, and both return null for null input.
 */
using System;
using CalveTor.Nitrogen.Common.Contracts;

namespace CalveTor.Nitrogen.Common.Location.Contracts.Dtos
{
    public sealed class Location : ITrackingLocation, ILocation
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Altitude { get; set; }
        public double Accuracy { get; set; }
        public double AltitudeAccuracy { get; set; }
        public double Heading { get; set; }
        public double Speed { get; set; }
        public DateTime DateTime { get; set; }

        /// <summary>
        /// Copies only latitude and longitude; every other property keeps its default of zero, and
        /// DateTime keeps default(DateTime).
        /// </summary>
        public static Location FromInterface(ILocation location)
        {
            if (location == null)
            {
                return null;
            }

            return new Location()
            {
                Latitude = location.Latitude,
                Longitude = location.Longitude
            };
        }

        /// <summary>
        /// Copies all eight readings. C# picks between the two FromInterface overloads by the
        /// argument's compile-time type, so a tracking location held in an ILocation variable goes
        /// through the overload above and loses its extra readings.
        /// </summary>
        public static Location FromInterface(ITrackingLocation location)
        {
            if (location == null)
            {
                return null;
            }

            return new Location()
            {
                Accuracy = location.Accuracy,
                Altitude = location.Altitude,
                AltitudeAccuracy = location.AltitudeAccuracy,
                DateTime = location.DateTime,
                Heading = location.Heading,
                Latitude = location.Latitude,
                Longitude = location.Longitude,
                Speed = location.Speed
            };
        }
    }
}
