namespace CalveTor.Silicon.Common.Contracts.Messages.Event
{
    /// <summary>
    /// Sent when change selected stockyard started.
    /// </summary>
    public class ChangeSelectedStockyardStartedEvent
    {
    }
}
