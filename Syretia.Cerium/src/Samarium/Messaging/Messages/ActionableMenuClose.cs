namespace Syretia.Samarium.Messaging.Messages
{
    /// <summary>
    /// Closes the action list and takes it back to its first level.
    /// </summary>
    public class ActionableMenuClose
    {
    }
}
