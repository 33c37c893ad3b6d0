namespace CalveTor.Silicon.Common.Contracts.Messages.Event
{
    /// <summary>
    /// Sent when stockyard refresh started.
    /// </summary>
    public class StockyardRefreshStartedEvent
    {
    }
}
