namespace CalveTor.Nitrogen.Common.Contracts.Messages.Events
{
    /// <summary>
    /// Sent when the device's network connection changes.
    /// </summary>
    public class ConnectionStateChangedEvent
    {
    }
}
