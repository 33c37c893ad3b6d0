namespace CalveTor.Silicon.Common.Contracts.Messages.Event
{
    /// <summary>
    /// Sent when user logged in success.
    /// </summary>
    public class UserLoggedInSuccessEvent
    {
    }
}
