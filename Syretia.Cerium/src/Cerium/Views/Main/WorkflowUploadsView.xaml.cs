using CalveTor.Nitrogen.Carbonite.Portable.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syretia.Cerium.Views.Main
{
    /// <summary>
    /// The uploads of the member's workflows, newest first, each with its state, as Carbonite's
    /// upload view model follows them.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WorkflowUploadsView : ContentView
    {
        public WorkflowUploadsView()
        {
            InitializeComponent();
            BindingContext = new WorkflowUploadViewModel(null);
        }
    }
}
