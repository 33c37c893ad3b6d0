namespace Syretia.Cerium.Contracts.Messages.Events
{
    /// <summary>
    /// The member's policy information has been refreshed.
    /// </summary>
    public class PolicyInformationUpdatedEvent
    {
    }
}
