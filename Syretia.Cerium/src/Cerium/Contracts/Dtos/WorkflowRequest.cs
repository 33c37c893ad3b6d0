namespace Syretia.Cerium.Contracts.Dtos
{
    /// <summary>
    /// A workflow the member completed from an action item.
    /// </summary>
    public class WorkflowRequest : RequestBase
    {
        public string WorkflowName { get; set; }

        public override string GetTitle() => WorkflowName;
    }
}
