namespace Syretia.Samarium.Messaging.Messages
{
    /// <summary>
    /// Lays the action list out again at its current open or closed bounds.
    /// </summary>
    public class ResizeActionList
    {
    }
}
