/*
 * A named workflow list group whose SortKey orders by Order, then name.
 */
using CalveTor.Nitrogen.Carbonite.Portable.Contracts;
using CalveTor.Nitrogen.Common;

namespace CalveTor.Nitrogen.Carbonite.Portable.ViewModels
{
    public class WorkflowGroupViewModel : NitrogenViewModelBase, IWorkflowListItem
    {
        public WorkflowGroupViewModel(string groupName)
        {
            GroupName = groupName;
        }

        public string GroupName { get; set; }

        public int Order { get; set; }

        public string SortKey
        {
            // E.g. Order 2 and "Towing" give "2_Towing"; as strings, "10_" sorts before "2_".
            get { return string.Format("{0}_{1}", Order, GroupName); }
        }
    }
}
