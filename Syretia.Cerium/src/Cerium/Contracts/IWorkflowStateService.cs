namespace Syretia.Cerium.Contracts
{
    public interface IWorkflowStateService
    {
        /// <value><c>true</c> if is busy with workflow; otherwise, <c>false</c>.</value>
        bool IsBusyWithWorkflow { get; set; }
    }
}
