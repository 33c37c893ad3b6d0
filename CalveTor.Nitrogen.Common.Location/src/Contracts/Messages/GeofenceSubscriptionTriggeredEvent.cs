/*
 * Message carrying the geofence subscription whose test fired; the subscription is set only
 * through the constructor.
 */
namespace CalveTor.Nitrogen.Common.Location.Contracts.Messages
{
    public class GeofenceSubscriptionTriggeredEvent
    {
        public IGeofenceSubscription Subscription { get; private set; }

        public GeofenceSubscriptionTriggeredEvent(IGeofenceSubscription subscription)
        {
            Subscription = subscription;
        }
    }
}
