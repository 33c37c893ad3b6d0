namespace Syretia.Samarium.Messaging.Messages
{
    /// <summary>
    /// A workflow started from the home screen has completed.
    /// </summary>
    public class WorkflowCompletedMessage
    {
    }
}
