using Syretia.Cerium.Contracts.Dtos;

namespace Syretia.Cerium.Contracts.Messages.Events
{
    /// <summary>
    /// The workflow of an action item ended without completing; the item may be null.
    /// </summary>
    public class ActionItemCancelledEvent
    {
        public ActionItemCancelledEvent(WorkflowActionItem actionItem)
        {
            ActionItem = actionItem;
        }

        public WorkflowActionItem ActionItem { get; }
    }
}
