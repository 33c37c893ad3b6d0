namespace CalveTor.Silicon.Common.Contracts.Messages.Event
{
    /// <summary>
    /// Sent when cancel password reset success.
    /// </summary>
    public class CancelPasswordResetSuccessEvent
    {
    }
}
