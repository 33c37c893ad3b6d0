/*
 * Sets up a login page bound to a LoginViewModel resolved from the container, with an
 * AuthenticationView as its content. Pressing back does not navigate. Instead it asks for
 * confirmation and, only on Yes, passes this page to
 * KillApplicationHelper.BroadcastKillApplication.
 */
namespace CalveTor.Silicon.Views
{
    using System;
    using Xamarin.Forms;
    using Nitrogen.Common.Contracts;
    using Nitrogen.Oxide.Views;
    using Nitrogen.Common.Contracts.Dtos;
    using Nitrogen.Common.Data.Container;
    using Nitrogen.Common.Diagnostic;
    using Nitrogen.Common.Helpers;
    using CalveTor.Silicon.ViewModels;

    public partial class LoginView : ContentPage, IApplicationKillerPage
    {
        private readonly LoginViewModel _vm;

        public LoginView()
        {
            this.InitializeComponent();

            _vm = Container.Current.Resolve<LoginViewModel>();
            BindingContext = _vm;
            Content = new AuthenticationView();
        }

        protected override bool OnBackButtonPressed()
        {
            this.ConfirmClose();
            // Returning true marks the back press as handled, so default back navigation never
            // runs and closing happens only through the confirmation.
            return true;
        }

        private void ConfirmClose()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    string message = "Are you sure you want to continue closing the app?";
                    var data = new DisplayAlertData("Exiting app", message, "Yes", "No");
                    bool result = await DisplayAlertHelper.DisplayAlert(this, data);

                    // Don't show anything if they decline.
                    if (!result)
                    {
                        return;
                    }

                    KillApplicationHelper.BroadcastKillApplication(this);
                }
                catch (Exception ex)
                {
                    // Exceptions are logged here rather than rethrown, because the async lambda
                    // runs as an Action that no caller awaits.
                    Logger.LogException(ex);
                }
            });
        }
    }
}
