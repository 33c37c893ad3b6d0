/*
 * Contract for a location service: single position fixes, reverse geocoding to an Address, the
 * most recent fix and the service's running and enabled states. It also keeps geofence
 * subscriptions, which are added as objects and then removed or checked by their SubscriptionId.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Location.Contracts.Dtos;

namespace CalveTor.Nitrogen.Common.Location.Contracts
{
    public interface ILocationService
    {
        /// <summary>
        /// The cancellation token is nullable, so callers may leave it out.
        /// </summary>
        Task<ITrackingLocation> GetPositionAsync(double desiredAccuracy = 50, int timeout = -1, bool includeHeading = false, CancellationToken? cancellationToken = null);
        Task<Address> GetAddressAsync(ILocation location);

        ITrackingLocation LastLocation { get; }
        bool IsRunning { get; }
        bool IsLocationEnabled { get; }
        LocationConfig LocationConfig { get; }

        void AddSubscription(IGeofenceSubscription subscription);
        void RemoveSubscription(Guid subscriptionId);
        bool HasActiveSubscriptions();
        bool HasActiveSubscription(Guid subscriptionId);
    }
}
