namespace CalveTor.Silicon.Common.Contracts.Messages.Event
{
    /// <summary>
    /// Sent when cancel registering user success.
    /// </summary>
    public class CancelRegisteringUserSuccessEvent
    {
    }
}
