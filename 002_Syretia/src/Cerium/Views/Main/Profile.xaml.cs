using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syretia.Cerium.Views.Main
{
    /// <summary>
    /// The member's details, as the binding context gives them.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Profile : ContentView
    {
        public Profile()
        {
            InitializeComponent();
        }
    }
}
