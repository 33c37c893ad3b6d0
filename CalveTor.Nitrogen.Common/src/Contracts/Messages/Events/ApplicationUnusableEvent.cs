namespace CalveTor.Nitrogen.Common.Contracts.Messages.Events
{
    /// <summary>
    /// Sent when the usability check finds the application unusable.
    /// </summary>
    public class ApplicationUnusableEvent
    {
        public ApplicationUnusableEvent(ApplicationUnusableReason reason)
        {
            Reason = reason;
        }

        public ApplicationUnusableReason Reason { get; private set; }
    }
}
