namespace CalveTor.Silicon.Common.Contracts.Messages.Event
{
    /// <summary>
    /// Sent when stockyard refresh completed.
    /// </summary>
    public class StockyardRefreshCompletedEvent
    {
    }
}
