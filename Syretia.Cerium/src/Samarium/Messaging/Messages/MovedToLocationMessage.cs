using Xamarin.Forms.Maps;

namespace Syretia.Samarium.Messaging.Messages
{
    /// <summary>
    /// The home map is moving to the position.
    /// </summary>
    public class MovedToLocationMessage
    {
        public MovedToLocationMessage(Position position)
        {
            Position = position;
        }

        public Position Position { get; }
    }
}
