namespace Syretia.Cerium.Contracts.Messages.Events
{
    /// <summary>
    /// Reading the state of the active request succeeded again after failing.
    /// </summary>
    public class RequestStatePollingFirstSuccessAfterFailureEvent
    {
    }
}
