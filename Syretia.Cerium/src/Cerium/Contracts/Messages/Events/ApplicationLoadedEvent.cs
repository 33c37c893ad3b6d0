namespace Syretia.Cerium.Contracts.Messages.Events
{
    /// <summary>
    /// The application has been constructed and its services started.
    /// </summary>
    public class ApplicationLoadedEvent
    {
    }
}
