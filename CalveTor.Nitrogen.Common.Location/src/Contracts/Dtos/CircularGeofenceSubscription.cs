/*
 * Tests a position against a circle around a fixed centre. The subscription type picks the test:
 * Entering checks that the position lies inside the radius, Leaving checks that it lies outside.
 * The distance check itself is done by LocationHelper.
 */
using System;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Helpers;

namespace CalveTor.Nitrogen.Common.Location.Contracts.Dtos
{
    public class CircularGeofenceSubscription : IGeofenceSubscription
    {
        public string DisplayName { get; private set; }
        public Guid SubscriptionId { get; private set; }
        public GeofenceSubscriptionType GeofenceSubscriptionType { get; private set; }

        /// <summary>
        /// Centre and radius are public mutable fields, so changing them changes the result of
        /// later tests on the same instance.
        /// </summary>
        public ILocation Location;
        public double RadiusInM;

        public CircularGeofenceSubscription(Guid subscriptionId, string displayName, GeofenceSubscriptionType geofenceSubscriptionType, ILocation location, double radiusInM)
        {
            SubscriptionId = subscriptionId;
            DisplayName = displayName;
            GeofenceSubscriptionType = geofenceSubscriptionType;
            Location = location;
            RadiusInM = radiusInM;
        }

        /// <summary>
        /// A null position and any unlisted subscription type both return false.
        /// </summary>
        public bool PerformTest(ILocation currentLocation)
        {
            if (currentLocation == null)
            {
                return false;
            }

            switch (GeofenceSubscriptionType)
            {
                case GeofenceSubscriptionType.Entering:
                    return LocationHelper.LocationInCircleRadius(currentLocation, Location, RadiusInM);
                case GeofenceSubscriptionType.Leaving:
                    return LocationHelper.LocationOutsideCircleRadius(currentLocation, Location, RadiusInM);
                default:
                    return false;
            }
        }
    }
}
