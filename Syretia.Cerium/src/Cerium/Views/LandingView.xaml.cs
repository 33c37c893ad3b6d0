using Syretia.Cerium.ViewModels;
using CalveTor.Nitrogen.Common.Data.Container;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syretia.Cerium.Views
{
    /// <summary>
    /// The first page, shown while the app decides where the member goes.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LandingView : ContentPage
    {
        public LandingView()
        {
            BindingContext = Container.Current.Resolve<LandingViewModel>();
            InitializeComponent();
        }
    }
}
