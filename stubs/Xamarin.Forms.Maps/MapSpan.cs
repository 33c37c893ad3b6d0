// Stand-in for Xamarin.Forms.Maps.MapSpan of the Xamarin.Forms.Maps package: the part of the map
// in view, a centre and how many degrees of latitude and longitude it spans. The degrees are worked
// out on a sphere of the earth's mean radius; a degree of longitude shrinks with cos(latitude).
using System;

namespace Xamarin.Forms.Maps
{
    public sealed class MapSpan
    {
        const double EarthRadiusMeters = 6371000.0;
        static readonly double MetersPerDegree = 2 * Math.PI * EarthRadiusMeters / 360.0;

        MapSpan(Position center, Distance radius, double latitudeDegrees, double longitudeDegrees)
        {
            Center = center;
            Radius = radius;
            LatitudeDegrees = latitudeDegrees;
            LongitudeDegrees = longitudeDegrees;
        }

        public Position Center { get; }

        /// <summary>Distance from the centre to the nearer edge.</summary>
        public Distance Radius { get; }

        public double LatitudeDegrees { get; }

        public double LongitudeDegrees { get; }

        /// <summary>A span reaching radius from center in every direction.</summary>
        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
        {
            if (radius.Meters < 0 || double.IsNaN(radius.Meters))
                throw new ArgumentOutOfRangeException(nameof(radius));

            double latitudeDegrees = Math.Min(2 * radius.Meters / MetersPerDegree, 180.0);
            double cosLatitude = Math.Cos(center.Latitude * Math.PI / 180.0);
            double longitudeDegrees = cosLatitude < 1e-9
                ? 360.0
                : Math.Min(latitudeDegrees / cosLatitude, 360.0);
            return new MapSpan(center, radius, latitudeDegrees, longitudeDegrees);
        }

        public override string ToString() =>
            FormattableString.Invariant($"{Center} ({LatitudeDegrees} x {LongitudeDegrees} degrees, radius {Radius.Meters} m)");
    }
}
