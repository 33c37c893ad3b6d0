namespace CalveTor.Nitrogen.Carbonite.Portable.Contracts
{
    /// <summary>
    /// The view model of a page that lists the workflows that can be started.
    /// </summary>
    public interface IWorkflowsViewModel
    {
    }
}
