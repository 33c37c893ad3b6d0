/*
 * Shows a confirmation popup for an assistance request. The constructor builds the XAML, resolves
 * the view model from the shared container, gives it the request item, vehicle and location, then
 * binds it. Neither a background tap nor the hardware back button closes the popup.
 */
using Syretia.Cerium.Common;
using Syretia.Cerium.Contracts;
using Syretia.Cerium.Contracts.Dtos;
using Syretia.Cerium.ViewModels;
using CalveTor.Nitrogen.Common.Data.Container;
using Rg.Plugins.Popup.Animations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syretia.Cerium.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AssistanceConfirmationPopupView : Rg.Plugins.Popup.Pages.PopupPage
    {
        private AssistanceConfirmationPopupViewModel _viewModel;
        public AssistanceConfirmationPopupView(RequestAssistanceActionItem requestActionItem, Vehicle selectedVehicle, AddressLocation selectedLocation)
        {
            InitializeComponent();
            _viewModel = Container.Current.Resolve<AssistanceConfirmationPopupViewModel>();
            // Data is set before the binding context is assigned, so the bindings first read a
            // view model that already holds it.
            _viewModel.SetData(requestActionItem, selectedVehicle, selectedLocation);
            this.BindingContext = _viewModel;

        }

        protected override bool OnBackgroundClicked()
        {
            // Prevent closing popup by clicking the background
            return false;
        }

        protected override bool OnBackButtonPressed()
        {
            // Prevent closing popup by hardware button click
            return true;
        }
    }
}
