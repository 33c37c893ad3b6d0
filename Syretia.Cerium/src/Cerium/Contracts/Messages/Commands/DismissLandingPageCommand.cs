namespace Syretia.Cerium.Contracts.Messages.Commands
{
    /// <summary>
    /// Replaces the landing page with the tenant's main page. WaitForPolicyRefresh is set when a
    /// policy refresh is under way, whose own PolicyInformationUpdatedEvent is then awaited.
    /// </summary>
    public class DismissLandingPageCommand
    {
        public DismissLandingPageCommand(bool waitForPolicyRefresh)
        {
            WaitForPolicyRefresh = waitForPolicyRefresh;
        }

        public bool WaitForPolicyRefresh { get; }
    }
}
