using Xamarin.Forms.Maps;

namespace Syretia.Samarium.Messaging.Messages
{
    /// <summary>
    /// Moves the home map to the position.
    /// </summary>
    public class NavigateToPositionMessage
    {
        public NavigateToPositionMessage(Position position)
        {
            Position = position;
        }

        public Position Position { get; }
    }
}
