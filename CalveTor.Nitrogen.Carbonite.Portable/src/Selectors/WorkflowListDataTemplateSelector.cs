/*
 * Picks the row template for a workflow list: StartableWorkflowViewModel items get the
 * startable-workflow template, and every other item gets the group template.
 */
using CalveTor.Nitrogen.Carbonite.Portable.DataTemplates;
using CalveTor.Nitrogen.Carbonite.Portable.ViewModels;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Carbonite.Portable.Selectors
{
    public class WorkflowListDataTemplateSelector : DataTemplateSelector
    {
        private readonly DataTemplate _workflowItemTemplate;
        private readonly DataTemplate _groupItemTemplate;

        public WorkflowListDataTemplateSelector()
        {
            _workflowItemTemplate = new DataTemplate(DefaultWorkflowListItemTemplates.NewStartableWorkflowDataTemplate);
            _groupItemTemplate = new DataTemplate(DefaultWorkflowListItemTemplates.NewGroupDataTemplate);
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Any item that is not a StartableWorkflowViewModel, including null, falls through to
            // the group template, since both templates are built once and reused.
            if (item is StartableWorkflowViewModel)
                return _workflowItemTemplate;

            return _groupItemTemplate;
        }
    }
}
