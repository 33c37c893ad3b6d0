/*
 * Message that carries the tapped Samarium action item to its handlers; the item is set once, at
 * construction.
 */
using Syretia.Samarium.ViewModels;

namespace Syretia.Cerium.Contracts.Messages.Events
{
    /// <summary>
    /// An action item was tapped.
    /// </summary>
    public class ActionItemClickEvent
    {
        public ActionItemClickEvent(ViewableActionItem actionItem)
        {
            // Stored as given with no null check, so handlers may receive null.
            ActionItem = actionItem;
        }

        public ViewableActionItem ActionItem { get; }
    }
}
