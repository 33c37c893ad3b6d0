using Syretia.Cerium.ViewModels;
using CalveTor.Nitrogen.Common.Data.Container;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syretia.Cerium.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PolicyVerficationErrorView : ContentPage
    {
        private readonly PolicyVerficationErrorViewModel _viewModel;

        public PolicyVerficationErrorView()
        {
            _viewModel = Container.Current.Resolve<PolicyVerficationErrorViewModel>();
            // Set before InitializeComponent, so the XAML elements inherit this view model as they
            // are created.
            BindingContext = _viewModel;
            InitializeComponent();
        }
    }
}
