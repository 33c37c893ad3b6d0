namespace CalveTor.Nitrogen.Common.Contracts.Messages.Events
{
    /// <summary>
    /// Sent when a call suggests that the connection is bad.
    /// </summary>
    public class ConnectionIsSuspectEvent
    {
        public string Url { get; set; }
    }
}
