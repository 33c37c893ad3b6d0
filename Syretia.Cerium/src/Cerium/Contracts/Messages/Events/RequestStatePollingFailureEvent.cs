namespace Syretia.Cerium.Contracts.Messages.Events
{
    /// <summary>
    /// Reading the state of the active request from Cerium failed.
    /// </summary>
    public class RequestStatePollingFailureEvent
    {
    }
}
