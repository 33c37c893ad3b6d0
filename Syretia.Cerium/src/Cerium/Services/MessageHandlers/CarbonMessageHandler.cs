/*
 * Starts workflow pages from messaging-bus commands and tracks one pending action item through to
 * its completion. An action-item command stores the item and its selected vehicle, then looks up
 * the startable workflow. If the workflow is not found, it requests a workflow list refresh up to
 * three times, retrying whenever a refresh-succeeded event arrives. A start command skips the
 * lookup and shows the given workflow with the supplied parameters. The workflow state service's
 * busy flag is set just before a page is shown and cleared on completion, cancellation or failure,
 * and it blocks any new action-item start while set.
 */
using System;
using System.Collections.Generic;
using Syretia.Cerium.Contracts;
using Syretia.Cerium.Contracts.Dtos;
using Syretia.Cerium.Contracts.Messages.Commands;
using Syretia.Cerium.Contracts.Messages.Events;
using Syretia.Samarium.Messaging.Messages;
using CalveTor.Nitrogen.Carbonite.Portable.Contracts;
using CalveTor.Nitrogen.Carbonite.Portable.Dtos;
using CalveTor.Nitrogen.Carbonite.Portable.Messages;
using CalveTor.Nitrogen.Carbonite.Portable.ViewModels;
using CalveTor.Nitrogen.Carbonite.Portable.Views;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Contracts.Messages.Commands;
using CalveTor.Nitrogen.Common.Contracts.Messages.Events;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Nitrogen.Common.Location;
using CalveTor.Nitrogen.Common.Location.Contracts;
using CalveTor.Nitrogen.Oxide;
using Xamarin.Forms;
using CalveTor.Nitrogen.Common.Data;

namespace Syretia.Cerium.Services.MessageHandlers
{
    /// <summary>
    /// Subscribes itself to the messaging bus on construction, so one instance handles every later
    /// start, cancel, refresh and completion message.
    /// </summary>
    public class CarbonMessageHandler
    {
        private readonly WorkflowExperienceConfiguration _workflowExperienceConfiguration;

        private readonly IWorkflowStateService _workflowStateService;

        private readonly ICarbonModelService _carbonModelService;

        /// <summary>
        /// Counts refresh requests sent since the last successful lookup; the fourth failed lookup
        /// in a row gives up and resets it to zero.
        /// </summary>
        private int _refreshWorkflowCount;

        /// <summary>
        /// The action item being started or run; it stays set across refresh round trips and is
        /// cleared on completion of its workflow or on cleanup.
        /// </summary>
        private WorkflowActionItem _pendingItem;

        /// <summary>
        /// Passed with the pending item when the completed workflow request is created.
        /// </summary>
        private Vehicle _pendingItemSelectedVehicle;

        public CarbonMessageHandler()
        {
            _refreshWorkflowCount = 0;
            // Services are resolved from the container here, so they must be registered before
            // this handler is constructed.
            _workflowStateService =
                Container.Current
                    .Resolve<IWorkflowStateService>();
            _carbonModelService = Container.Current
                .Resolve<ICarbonModelService>();


            // Shared toolbar text and icon settings passed to every workflow page this handler
            // creates.
            _workflowExperienceConfiguration = new WorkflowExperienceConfiguration
            {
                BackIconPath = AssetResourceHelper.GetImagePath("back.png"),
                NextIconPath = AssetResourceHelper.GetImagePath("next.png"),
                NextFinishedToolbarText = "Submit",
                BackToolbarText = "Back",
                NextToolbarText = "Next",
                ResumeAllowed = true
            };
            
            // Called last so every field is ready before any handler can run.
            SubscribeToMessages();
        }

        private void PromptUserError(string errorMessage = null)
        {
            // A null, empty or whitespace message falls back to the generic start error.
            if (string.IsNullOrWhiteSpace(errorMessage))
                errorMessage = "An error has occurred while attempting to start a workflow. Please try again";

            UserNotificationHelper.ShowAlert("Error starting workflow", errorMessage);
        }

        private void PromptUserLocationRequired(string message)
        {
            UserNotificationHelper.ShowAlert("Location required", message);
        }

        private void SubscribeToMessages()
        {
            Messaging.Subscribe<RefreshWorkflowListFailedEvent>(this, HandleRefreshWorkflowListFailedEvent);
            Messaging.Subscribe<RefreshWorkflowListSucceededEvent>(this, HandleRefreshWorkflowListSucceededEvent);
            Messaging.Subscribe<WorkflowCompletedEvent>(this, HandleCompleteWorkflowEvent);

            // All workflow messages on the empty-string channel arrive here; the handler keeps
            // only cancellations.
            MessagingCenter.Subscribe<WorkflowMessage>(this, "", HandleCancelledWorkflow);

            Messaging.Subscribe<InvokeWorkFlowItemCommand>(this, HandleInvokeWorkFlowItemCommand);
            Messaging.Subscribe<StartWorkFlowCommand>(this, HandleStartWorkFlowCommand);
        }

        private void HandleInvokeWorkFlowItemCommand(InvokeWorkFlowItemCommand cmd)
        {
            // Stored before the attempt so a later refresh-succeeded event can retry the same
            // item; a new command replaces any earlier pending item.
            _pendingItem = cmd.WorkflowActionItem;
            _pendingItemSelectedVehicle = cmd.SelectedVehicle;
            
            AttemptToStartWorkflow(_pendingItem);
        }

        private void HandleStartWorkFlowCommand(StartWorkFlowCommand cmd)
        {
            // With no logged-in subject, a forced auto-login runs and this thread blocks until it
            // finishes, then the subject id is read again.
            var subjectId = Oxide.LoggedInSubjectId;

            if (string.IsNullOrEmpty(subjectId))
            {
                var userManagementService = Container.Current.Resolve<IUserManagementService>();
                var user = userManagementService.GetUser();

                userManagementService
                    .ForceAutoLogin(user.UserId)
                    .GetAwaiter()
                    .GetResult();

                subjectId = Oxide.LoggedInSubjectId;
            }

            var workflow = cmd.StartableWorkflowModel;
            var inputParameters = cmd.InputParameters;
            
            // Shown directly, with no lookup, pending item or location check.
            DisplayWorkflow(workflow, subjectId, inputParameters);
        }

        private void HandleCancelledWorkflow(WorkflowMessage workflowMessage)
        {
            if (workflowMessage.MessageType != WorkflowMessageType.WorkflowCancelled) return;
            
            CleanupForNonCompletedWorkflow();
        }
        private void CleanupForNonCompletedWorkflow()
        {
            _workflowStateService.IsBusyWithWorkflow = false;
            // The cancelled event carries the pending item, which may be null, so it is sent
            // before the field is cleared.
            Messaging.Send(new ActionItemCancelledEvent(_pendingItem));
            _pendingItem = null;
        }

        private void WorkflowStarted()
        {
            _workflowStateService.IsBusyWithWorkflow = true;
        }

        private void HandleRefreshWorkflowListFailedEvent(RefreshWorkflowListFailedEvent evt)
        {
            PromptUserError(
                "An error has occurred while attempting to refresh the workflow list. Please try again");
            CleanupForNonCompletedWorkflow();
        }

        private void HandleRefreshWorkflowListSucceededEvent(RefreshWorkflowListSucceededEvent evt)
        {
            // Does nothing if nothing is pending or a workflow is already open.
            AttemptToStartWorkflow(_pendingItem);
        }

        private void AttemptToStartWorkflow(WorkflowActionItem pendingItem)
        {
            // A null item or an open workflow ends the attempt silently, with no prompt or
            // cleanup.
            if(_workflowStateService.IsBusyWithWorkflow || pendingItem == null)
                return;

            var subjectId = Oxide.LoggedInSubjectId;

            if (string.IsNullOrEmpty(subjectId))
            {
                var userManagementService = Container.Current.Resolve<IUserManagementService>();
                var user = userManagementService.GetUser();

                userManagementService
                    .ForceAutoLogin(user.UserId)
                    .GetAwaiter()
                    .GetResult();

                subjectId = Oxide.LoggedInSubjectId;
            }

            // While the model service is refreshing, the attempt stops; a later refresh-succeeded
            // event calls back in with the same pending item.
            if (_carbonModelService.IsBusyRefreshing)
                return;

            try
            {
                var workflow = _carbonModelService.GetStartableWorkflowViewModel(pendingItem.WorkflowName,
                    pendingItem.CarbonPackageId);

                // A missing workflow usually means the local list is stale, so a refresh is asked
                // for instead of failing at once.
                if (workflow == null)
                {
                    RefreshListOrPromptError();
                    return;
                }

                // A successful lookup resets the retry count so the next item gets its full three
                // refreshes.
                _refreshWorkflowCount = 0;
                DisplayWorkflow(workflow, subjectId, pendingItem);
            }
            catch (Exception ex)
            {
                // The pending item is kept and the busy flag was never set here, so a later
                // refresh-succeeded event can still retry.
                Logger.LogException(ex);
                PromptUserError();
            }
        }

        private void RefreshListOrPromptError()
        {
            // Example: counts 0, 1 and 2 each send a refresh and become 1, 2 and 3; the fourth
            // missing lookup sees 3, shows the error, resets and cancels the item.
            if (_refreshWorkflowCount >= 3)
            {
                PromptUserError(
                    "An error has occurred while attempting to download the workflows. Please try again. If the problem persists try signing out and back into the app");
                _refreshWorkflowCount = 0;
                CleanupForNonCompletedWorkflow();

                return;
            }

            _refreshWorkflowCount++;
            Messaging.Send(new RefreshWorkflowListCommand());
        }

        private void DisplayWorkflow(StartableWorkflowViewModel workflow, string subjectId,
            WorkflowActionItem workflowActionItem)
        {
            // UI work runs on the main thread, and failures inside are caught here, not by the
            // caller.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    var location = GetLocation();

                    // Example: with required accuracy 20 m, a last location of 50 m accuracy is
                    // refused; a missing location is refused whenever location is required.
                    if (workflow.IsLocationRequired &&
                        (location == null || location.Accuracy > workflow.LocationAccuracyRequiredMeters))
                    {
                        var message =
                            "Location is required to start this workflow.\nPlease ensure location is enabled via the phone settings and set to 'High Accuracy' or 'GPS Only' and try again";
                        // The warning is logged only when a location exists but is too coarse, not
                        // when it is missing.
                        if (location != null && location.Accuracy > workflow.LocationAccuracyRequiredMeters)
                            Logger.LogWarning(
                                $"Phone location is not accurate enough. Location Accuracy is {location.Accuracy} but required is {workflow.LocationAccuracyRequiredMeters} for {workflow.ModelName} - {workflow.WorkflowName}");

                        PromptUserLocationRequired(message);
                        CleanupForNonCompletedWorkflow();

                        return;
                    }

                    // The item's parameters, or an empty dictionary when it has none.
                    var inputParameters = GetInputParameters(workflowActionItem.InputParameter, workflow.WorkflowName);

                    var workflowPage =
                        new WorkflowView(workflow, _workflowExperienceConfiguration, location, inputParameters, subjectId, _pendingItem.ForceNewInstance);

                    NavigationPage.SetHasBackButton(workflowPage, false);
                    NavigationPage.SetHasNavigationBar(workflowPage, false);
                    // Busy is set before the awaited navigation, so action-item attempts arriving
                    // in the meantime are turned away.
                    WorkflowStarted();

                    await NavigationHelper.PopToRootAndPushModalAsync(workflowPage, animated: false, clearModalStack: true);
                    // Initialized only after the page has been pushed onto the cleared modal
                    // stack.
                    workflowPage.Initialize();
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                    PromptUserError();
                    CleanupForNonCompletedWorkflow();
                }
            });
        }

        private void DisplayWorkflow(StartableWorkflowViewModel workflow, string subjectId,
            Dictionary<string, object> inputParameters)
        {
            // Same page setup as the action-item version, but with no location requirement check
            // and always forcing a new instance.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    var location = GetLocation();
                
                    var workflowPage =
                        new WorkflowView(workflow, _workflowExperienceConfiguration, location, inputParameters, subjectId, forceNewInstances: true);

                    NavigationPage.SetHasBackButton(workflowPage, false);
                    NavigationPage.SetHasNavigationBar(workflowPage, false);
                    WorkflowStarted();

                    await NavigationHelper.PopToRootAndPushModalAsync(workflowPage, animated: false, clearModalStack: true);
                    workflowPage.Initialize();
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                    PromptUserError();
                    // Only the busy flag is cleared here; no cancelled event is sent, since no
                    // pending item belongs to this start.
                    _workflowStateService.IsBusyWithWorkflow = false;
                }
            });
        }

        private Dictionary<string, object> GetInputParameters(Dictionary<string, object> inputParameters, string workflowName)
        {
            // Callers always get a dictionary; a null input becomes a new empty one, and a
            // non-null input is returned unchanged.
            if (inputParameters == null)
            {
                inputParameters = new Dictionary<string, object>();
            }

            return inputParameters;
        }

        protected ITrackingLocation GetLocation()
        {
            var locationService = Container.Current.Resolve<ILocationService>();
            // The service's last known location, which may be null; no new fix is requested.
            return locationService.LastLocation;
        }

        private void HandleCompleteWorkflowEvent(WorkflowCompletedEvent evt)
        {
            // Cleared for any completed workflow, even one unrelated to the pending item.
            _workflowStateService.IsBusyWithWorkflow = false;
            // A null event or a different workflow name stops here, so no request is created and
            // the pending item stays set.
            if (_pendingItem == null || !_pendingItem.WorkflowName.Equals(evt?.WorkflowName)) return;

            var requestManagementService = Container.Current.Resolve<IRequestManagementService>();
            requestManagementService.CreateWorkflowRequest(evt, _pendingItem, _pendingItemSelectedVehicle);
            // Cleared only after the request is created from it, then listeners are told the
            // workflow is done.
            _pendingItem = null;

            Messaging.Send(new WorkflowCompletedMessage());
        }
    }
}
