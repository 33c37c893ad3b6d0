namespace CalveTor.Silicon.Common.Contracts.Messages.Event
{
    /// <summary>
    /// Sent when selected stockyard changed.
    /// </summary>
    public class SelectedStockyardChangedEvent
    {
    }
}
