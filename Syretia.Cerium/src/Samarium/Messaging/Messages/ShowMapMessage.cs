namespace Syretia.Samarium.Messaging.Messages
{
    /// <summary>
    /// Shows or hides the home map.
    /// </summary>
    public class ShowMapMessage
    {
        public ShowMapMessage(bool showMap)
        {
            ShowMap = showMap;
        }

        public bool ShowMap { get; }
    }
}
