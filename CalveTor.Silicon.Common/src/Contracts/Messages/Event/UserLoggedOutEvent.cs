namespace CalveTor.Silicon.Common.Contracts.Messages.Event
{
    /// <summary>
    /// Sent when user logged out.
    /// </summary>
    public class UserLoggedOutEvent
    {
    }
}
