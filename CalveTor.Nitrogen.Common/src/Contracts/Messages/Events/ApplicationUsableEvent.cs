namespace CalveTor.Nitrogen.Common.Contracts.Messages.Events
{
    /// <summary>
    /// Sent when the usability check finds the application usable.
    /// </summary>
    public class ApplicationUsableEvent
    {
        public ApplicationUsableEvent(bool optionalUpdate)
        {
            OptionalUpdate = optionalUpdate;
        }

        public bool OptionalUpdate { get; private set; }
    }
}
