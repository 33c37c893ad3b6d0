namespace CalveTor.Silicon.Common.Contracts.Messages.Event
{
    /// <summary>
    /// Sent when a login failed.
    /// </summary>
    public class UserLoggedInFailureEvent
    {
        public UserLoggedInFailureEvent(string reason)
        {
            Reason = reason;
        }

        public string Reason { get; private set; }
    }
}
