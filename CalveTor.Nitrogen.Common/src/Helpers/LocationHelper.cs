/*
 * Measures the distance between two points with the haversine formula on a sphere of the Earth's
 * mean radius, and on that distance tests whether a location lies inside a circle around a centre.
 */
using System;
using CalveTor.Nitrogen.Common.Contracts;

namespace CalveTor.Nitrogen.Common.Helpers
{
    public static class LocationHelper
    {
        private const double EarthRadiusInM = 6371000;

        /// <summary>
        /// The great-circle distance between two points given in degrees.
        /// </summary>
        public static double GetDistanceInM(double latitude1, double longitude1, double latitude2, double longitude2)
        {
            var dLatitude = ToRadians(latitude2 - latitude1);
            var dLongitude = ToRadians(longitude2 - longitude1);
            // The value a is the haversine of the central angle; two points one degree of latitude
            // apart on one meridian give a ≈ 7.6e-5, an angle of about 0.01745 rad and so about
            // 111,195 m.
            var a = Math.Sin(dLatitude / 2) * Math.Sin(dLatitude / 2) +
                    Math.Cos(ToRadians(latitude1)) * Math.Cos(ToRadians(latitude2)) * Math.Sin(dLongitude / 2) * Math.Sin(dLongitude / 2);
            return EarthRadiusInM * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }

        public static bool LocationInCircleRadius(ILocation location, ILocation centre, double radiusInM)
        {
            // A distance exactly equal to the radius counts as inside.
            return GetDistanceInM(location.Latitude, location.Longitude, centre.Latitude, centre.Longitude) <= radiusInM;
        }

        public static bool LocationOutsideCircleRadius(ILocation location, ILocation centre, double radiusInM)
        {
            return !LocationInCircleRadius(location, centre, radiusInM);
        }

        private static double ToRadians(double degrees)
        {
            return degrees * Math.PI / 180;
        }
    }
}
