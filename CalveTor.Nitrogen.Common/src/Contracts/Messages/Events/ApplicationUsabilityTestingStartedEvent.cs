/*
 * Holds one flag, fixed when the event is made, saying whether the usability check now starting is
 * the initial one.
 */
namespace CalveTor.Nitrogen.Common.Contracts.Messages.Events
{
    /// <summary>
    /// Sent when a usability check starts.
    /// </summary>
    public class ApplicationUsabilityTestingStartedEvent
    {
        public ApplicationUsabilityTestingStartedEvent(bool isInitialUsabilityTest)
        {
            IsInitialUsabilityTest = isInitialUsabilityTest;
        }

        /// <summary>
        /// Only the constructor sets this, so subscribers can read it but not change it.
        /// </summary>
        public bool IsInitialUsabilityTest { get; private set; }
    }
}
