// Stand-in for Plugin.Geolocator.Abstractions.Position of the Xam.Plugin.Geolocator package.
using System;

namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public Position()
        {
        }

        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public Position(Position position)
        {
            if (position == null)
                throw new ArgumentNullException(nameof(position));
            Latitude = position.Latitude;
            Longitude = position.Longitude;
            Altitude = position.Altitude;
            Accuracy = position.Accuracy;
            AltitudeAccuracy = position.AltitudeAccuracy;
            Heading = position.Heading;
            Speed = position.Speed;
            Timestamp = position.Timestamp;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        /// <summary>Metres above sea level.</summary>
        public double Altitude { get; set; }

        /// <summary>Metres.</summary>
        public double Accuracy { get; set; }

        public double AltitudeAccuracy { get; set; }

        /// <summary>Degrees from true north.</summary>
        public double Heading { get; set; }

        /// <summary>Metres per second.</summary>
        public double Speed { get; set; }

        public DateTimeOffset Timestamp { get; set; }
    }
}
