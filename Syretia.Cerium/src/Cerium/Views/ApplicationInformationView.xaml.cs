/*
 * Page that takes its view model from a shared container, refreshes workflow information whenever
 * it appears, and turns the back button into a kill-application broadcast.
 */
using Syretia.Cerium.ViewModels;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Helpers;
using Xamarin.Forms;

namespace Syretia.Cerium.Views
{
    public partial class ApplicationInformationView : ContentPage
    {
        public ApplicationInformationView()
        {
            InitializeComponent();

            var vm = Container.Current.Resolve<ApplicationInformationViewModel>();
            BindingContext = vm;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ((ApplicationInformationViewModel)BindingContext).RefreshWorkflowInformation();
        }

        protected override bool OnBackButtonPressed()
        {
            KillApplicationHelper.BroadcastKillApplication(this);
            // Returning true marks the press handled, so default back navigation never runs.
            return true;
        }
    }
}
