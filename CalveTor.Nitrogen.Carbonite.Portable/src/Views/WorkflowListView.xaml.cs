/*
 * List view whose bindings resolve against the workflows view model passed to its constructor,
 * which becomes its binding context.
 */
using CalveTor.Nitrogen.Carbonite.Portable.Contracts;
using CalveTor.Nitrogen.Carbonite.Portable.ViewModels;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Carbonite.Portable.Views
{
	public partial class WorkflowListView : ListView
    {

        public WorkflowListView(IWorkflowsViewModel workflowsViewModel)
        {
            InitializeComponent();

            this.BindingContext = workflowsViewModel;
        }
    }
}
