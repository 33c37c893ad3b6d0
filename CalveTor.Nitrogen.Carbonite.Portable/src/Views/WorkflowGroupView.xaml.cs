/*
 * Stack layout built by InitializeComponent from its markup, with no code of its own.
 */
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Carbonite.Portable.Views
{
    public partial class WorkflowGroupView : StackLayout
    {
        public WorkflowGroupView()
        {
            InitializeComponent();
        }
    }
}
