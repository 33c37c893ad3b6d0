using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syretia.Cerium.Views.Main
{
    /// <summary>
    /// The member's open assistance request, as the binding context gives it.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AssistanceRequested : ContentView
    {
        public AssistanceRequested()
        {
            InitializeComponent();
        }

        public ICommand CancelCommand
        {
            get => _cancelButton.Command;
            set => _cancelButton.Command = value;
        }
    }
}
