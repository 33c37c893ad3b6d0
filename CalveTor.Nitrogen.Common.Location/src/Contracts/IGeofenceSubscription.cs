/*
 * Contract for a geofence check on a position, with an id and display name, plus the direction
 * being watched.
 */
using System;
using CalveTor.Nitrogen.Common.Contracts;

namespace CalveTor.Nitrogen.Common.Location.Contracts
{
    public interface IGeofenceSubscription
    {
        Guid SubscriptionId { get; }
        string DisplayName { get; }
        GeofenceSubscriptionType GeofenceSubscriptionType { get; }

        bool PerformTest(ILocation currentLocation);
    }

    public enum GeofenceSubscriptionType
    {
        Entering,
        Leaving,
    }
}
