namespace CalveTor.Nitrogen.Common.Contracts.Messages.Events
{
    /// <summary>
    /// Sent when the device's network connection comes up.
    /// </summary>
    public class ConnectionEstablishedEvent
    {
    }
}
