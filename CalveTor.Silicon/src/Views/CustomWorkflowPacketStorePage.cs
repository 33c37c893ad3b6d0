/*
 * Defines a page titled "Workflow Uploads" on top of WorkflowUploadView that adds toolbar items
 * through ToolbarItemHelper when it is constructed.
 */
namespace CalveTor.Silicon.Views
{
    using Nitrogen.Carbonite.Portable.Views;
    using Nitrogen.Common.Contracts;
    using Helpers;

    public class CustomWorkflowPacketStorePage : WorkflowUploadView, IApplicationKillerPage
    {
        public CustomWorkflowPacketStorePage() : base("Workflow Uploads")
        {
            ToolbarItemHelper.AddToolbarItems(this);
        }
    }
}
