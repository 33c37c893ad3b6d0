using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syretia.Cerium.Views.Main
{
    /// <summary>
    /// The uploads of the member's workflows.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WorkflowUploadsView : ContentView
    {
        public WorkflowUploadsView()
        {
            InitializeComponent();
        }
    }
}
