using Syretia.Cerium.ViewModels;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Helpers;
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

        /// <summary>
        /// Back here leaves the app, as it does on Home: the landing page under this page only
        /// waits for it.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            KillApplicationHelper.BroadcastKillApplication(this);
            return true;
        }
    }
}
