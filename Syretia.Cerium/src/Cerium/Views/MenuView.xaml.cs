using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syretia.Cerium.Views
{
    /// <summary>
    /// The menu of the master view.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuView : ContentPage
    {
        public MenuView()
        {
            InitializeComponent();
        }
    }
}
