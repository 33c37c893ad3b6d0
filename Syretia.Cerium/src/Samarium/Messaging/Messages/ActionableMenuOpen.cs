namespace Syretia.Samarium.Messaging.Messages
{
    /// <summary>
    /// Opens the action list.
    /// </summary>
    public class ActionableMenuOpen
    {
    }
}
