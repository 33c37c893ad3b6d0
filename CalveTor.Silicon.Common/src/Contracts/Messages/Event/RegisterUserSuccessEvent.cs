namespace CalveTor.Silicon.Common.Contracts.Messages.Event
{
    /// <summary>
    /// Sent when register user success.
    /// </summary>
    public class RegisterUserSuccessEvent
    {
    }
}
