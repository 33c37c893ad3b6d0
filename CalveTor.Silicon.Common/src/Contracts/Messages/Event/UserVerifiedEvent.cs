namespace CalveTor.Silicon.Common.Contracts.Messages.Event
{
    /// <summary>
    /// Sent when user verified.
    /// </summary>
    public class UserVerifiedEvent
    {
    }
}
