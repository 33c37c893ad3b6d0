// Stand-in for Xamarin.Forms.Maps.Position of the Xamarin.Forms.Maps package: a point on the earth
// in degrees. Latitude is kept within -90..90 and longitude outside -180..180 is wrapped into it.
using System;

namespace Xamarin.Forms.Maps
{
    public readonly struct Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = Math.Min(Math.Max(latitude, -90.0), 90.0);
            if (longitude < -180.0 || longitude > 180.0)
            {
                longitude = (longitude + 180.0) % 360.0;
                if (longitude < 0)
                    longitude += 360.0;
                longitude -= 180.0;
            }

            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }

        public override string ToString() => FormattableString.Invariant($"{Latitude}, {Longitude}");
    }
}
