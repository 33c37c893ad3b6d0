/*
 * Builds the support enquiry page, taking its view model from the shared container, resetting it,
 * then binding it as the page's data.
 */
using CalveTor.Nitrogen.Common.Data.Container;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalveTor.Silicon.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupportEnquiryView : ContentPage
    {
        public SupportEnquiryView()
        {
            InitializeComponent();

            var viewModel = Container.Current.Resolve<ViewModels.SupportEnquiryViewModel>();
            // Reset runs before BindingContext is set, so the page's bindings first read the reset
            // state.
            viewModel.Reset();
            BindingContext = viewModel;
        }
    }
}
