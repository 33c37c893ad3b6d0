namespace CalveTor.Nitrogen.Common.Contracts.Messages.Commands
{
    /// <summary>
    /// Asks for the list of workflows to be loaded again.
    /// </summary>
    public class RefreshWorkflowListCommand
    {
    }
}
