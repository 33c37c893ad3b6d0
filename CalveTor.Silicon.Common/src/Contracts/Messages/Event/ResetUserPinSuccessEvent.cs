namespace CalveTor.Silicon.Common.Contracts.Messages.Event
{
    /// <summary>
    /// Sent when reset user pin success.
    /// </summary>
    public class ResetUserPinSuccessEvent
    {
    }
}
