using System;
using System.Linq;
using Syretia.Cerium.Contracts;
using Syretia.Cerium.Contracts.Messages.Commands;
using Syretia.Cerium.Contracts.Messages.Events;
using Syretia.Cerium.Views;
using CalveTor.Nitrogen.Carbonite.Portable.Messages;
using CalveTor.Nitrogen.Common.Contracts.Messages;
using CalveTor.Nitrogen.Common.Contracts.Messages.Commands;
using CalveTor.Nitrogen.Common.Contracts.Messages.Events;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Nitrogen.Common.Views;
using Xamarin.Forms;

namespace Syretia.Cerium.Services.MessageHandlers
{
    /// <summary>
    /// The landing gate, and the end of the app. Once the app is loaded, and after each policy
    /// read while the landing page shows, it decides where the member goes: an unregistered member
    /// registers, a member without an active policy sees the policy error page, and any other
    /// member goes on to the main page, and the member's workflow data is uploaded from then on.
    /// The version check's answer stops an app that may not be used, as the Silicon app's does.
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
            Messaging.Subscribe<ApplicationUnusableEvent>(this, HandleApplicationUnusableEvent);
            Messaging.Subscribe<ApplicationUsableEvent>(this, HandleApplicationUsableEvent);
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
        /// An unusable app shows the usability view (its reason, and the update) over whatever is
        /// shown; one view is kept on the stack and refreshed by later answers.
        /// </summary>
        private void HandleApplicationUnusableEvent(ApplicationUnusableEvent evt)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                var navigation = Application.Current.MainPage.Navigation;
                var view = navigation.ModalStack.OfType<ApplicationUsabilityView>().FirstOrDefault();
                if (view == null)
                    await navigation.PushModalAsync(view = new ApplicationUsabilityView()).ConfigureAwait(true);
                view.RefreshUi();
            });
        }

        /// <summary>
        /// A usable app takes the usability view away, and mentions a recommended update.
        /// </summary>
        private void HandleApplicationUsableEvent(ApplicationUsableEvent evt)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await NavigationHelper.PopIfOnStackAsync<ApplicationUsabilityView>().ConfigureAwait(true);
                if (!evt.OptionalUpdate)
                    return;

                var resourceService = Container.Current.Resolve<IResourceService>();
                UserNotificationHelper.ShowAlert(resourceService.ApplicationUpdateAvailable, resourceService.ApplicationUpdateInfoText);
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
