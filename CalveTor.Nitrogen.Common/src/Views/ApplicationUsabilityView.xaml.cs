/*
 * A page that creates and owns its ApplicationUsabilityViewModel as its binding context, turns the
 * back button into an application-kill broadcast, and forwards RefreshUi calls to that view model.
 */
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Nitrogen.Common.ViewModels;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Common.Views
{
    public partial class ApplicationUsabilityView : ContentPage, IApplicationKillerPage
    {
        #region Fields
        private readonly ApplicationUsabilityViewModel _viewModel;
        #endregion

        public ApplicationUsabilityView()
        {
            InitializeComponent();

            _viewModel = new ApplicationUsabilityViewModel();
            BindingContext = _viewModel;
        }

        protected override bool OnBackButtonPressed()
        {
            KillApplicationHelper.BroadcastKillApplication(this);
            // Returning true marks the back press as handled, so the page is not popped.
            return true;
        }

        public void RefreshUi()
        {
            _viewModel.RefreshUi();
        }
    }
}
