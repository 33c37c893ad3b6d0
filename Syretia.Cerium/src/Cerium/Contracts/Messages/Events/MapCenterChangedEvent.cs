using Xamarin.Forms.Maps;

namespace Syretia.Cerium.Contracts.Messages.Events
{
    /// <summary>
    /// The centre of the request map has moved.
    /// </summary>
    public class MapCenterChangedEvent
    {
        public MapCenterChangedEvent(Position center)
        {
            Center = center;
        }

        public Position Center { get; }
    }
}
