/*
 * Message carrying a new tracking location; the value is set only in the constructor.
 */
namespace CalveTor.Nitrogen.Common.Location.Contracts.Messages
{
    public class LocationChangedEvent
    {
        public ITrackingLocation Location { get; }

        public LocationChangedEvent(ITrackingLocation location)
        {
            this.Location = location;
        }
    }
}
