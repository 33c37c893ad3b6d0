namespace CalveTor.Nitrogen.Common.Contracts.Messages.Events
{
    /// <summary>
    /// Sent when the device's network connection goes down.
    /// </summary>
    public class ConnectionLostEvent
    {
    }
}
