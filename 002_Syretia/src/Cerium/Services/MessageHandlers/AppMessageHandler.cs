using System;
using System.Linq;
using Syretia.Cerium.Contracts;
using Syretia.Cerium.Contracts.Messages.Commands;
using Syretia.Cerium.Contracts.Messages.Events;
using Syretia.Cerium.Views;
using CalveTor.Nitrogen.Carbonite.Portable.Messages;
using CalveTor.Nitrogen.Common.Contracts.Messages;
using CalveTor.Nitrogen.Common.Contracts.Messages.Commands;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.Helpers;
using Xamarin.Forms;

namespace Syretia.Cerium.Services.MessageHandlers
{
    /// <summary>
    /// The landing gate, and the end of the app. Once the app is loaded, and after each policy
    /// read while the landing page shows, it decides where the member goes: an unregistered member
    /// registers, a member without an active policy sees the policy error page, and any other
    /// member goes on to the main page, and the member's workflow data is uploaded from then on.
    /// </summary>
    public class AppMessageHandler
    {
        private readonly Page _landingPage;
        private bool _landingDismissed;

        public AppMessageHandler(Page landingPage)
        {
            _landingPage = landingPage;

            Messaging.Subscribe<ApplicationLoadedEvent>(this, HandleApplicationLoadedEvent);
            Messaging.Subscribe<PolicyInformationUpdatedEvent>(this, HandlePolicyInformationUpdatedEvent);
            Messaging.Subscribe<KillApplicationMessage>(this, HandleKillApplicationMessage);
        }

        /// <summary>
        /// The loaded app checks its version with the server, as the Silicon app does at start.
        /// </summary>
        private void HandleApplicationLoadedEvent(ApplicationLoadedEvent evt)
        {
            Messaging.Send(new CheckApplicationUsabilityCommand());
            DecideLandingPage(policyJustRead: false);
        }

        private void HandlePolicyInformationUpdatedEvent(PolicyInformationUpdatedEvent evt)
        {
            if (!_landingDismissed)
                DecideLandingPage(policyJustRead: true);
        }

        /// <summary>
        /// On loading, the policy kept from the last read decides, and a fresh read is started
        /// that the main page waits for.
        /// </summary>
        private void DecideLandingPage(bool policyJustRead)
        {
            var userManagementService = Container.Current.Resolve<IUserManagementService>();

            if (!userManagementService.HasUser())
            {
                ShowOverLanding<RegistrationView>();
                return;
            }

            var policy = userManagementService.GetUser().Policy;
            if (policy == null || !policy.IsActive)
            {
                ShowOverLanding<PolicyVerficationErrorView>();
                return;
            }

            _landingDismissed = true;
            Messaging.Send(new DismissLandingPageCommand(waitForPolicyRefresh: !policyJustRead));
            Messaging.Send(new StartWorkflowDataUploaderCommand());

            if (!policyJustRead)
                RefreshPolicy(userManagementService);
        }

        /// <summary>
        /// A failed read is shown on the main page; the member retries (signing in again when
        /// needed), or goes on with the policy kept from the last read.
        /// </summary>
        private async void RefreshPolicy(IUserManagementService userManagementService)
        {
            var response = await userManagementService.UpdatePolicyInformation().ConfigureAwait(false);
            if (response.IsSuccessful)
                return;

            Device.BeginInvokeOnMainThread(async () =>
            {
                if (await Application.Current.MainPage.DisplayAlert("Policy Information", response.UiMessage, "Retry", "OK"))
                    RefreshPolicy(userManagementService);
                else
                    Messaging.Send(new PolicyInformationUpdatedEvent());
            });
        }

        private void ShowOverLanding<TPage>() where TPage : Page, new()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    if (_landingPage.Navigation.ModalStack.LastOrDefault() is TPage)
                        return;

                    await _landingPage.Navigation.PushModalAsync(new TPage()).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                }
            });
        }

        /// <summary>
        /// A page that asks for the app to end ends the process.
        /// </summary>
        private void HandleKillApplicationMessage(KillApplicationMessage message)
        {
            Messaging.Send(new KillApplicationProcessCommand());
        }
    }
}
