/*
 * Keeps a persisted collection of requests and runs a background loop that polls Cerium for the
 * active assistance request. Creating an assistance request sends it to Cerium, stores it as
 * awaiting assignment, announces it and starts polling. Cancelling marks the stored copy
 * cancelled. The loop is started by the constructor and by creation; _isPolling, guarded by
 * _pollingLock, allows only one loop, which stops once no active request remains. Each poll saves
 * and announces only real changes, and completed workflows are stored as logged requests with no
 * Cerium call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Syretia.Cerium.Common;
using Syretia.Cerium.Contracts;
using Syretia.Cerium.Contracts.Dtos;
using Syretia.Cerium.Contracts.Messages.Events;
using Syretia.Cerium.Common.Messages.Dtos;
using Syretia.Cerium.Common.Messages.Requests;
using CalveTor.Nitrogen.Carbonite.Portable.Messages;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Nitrogen.Oxide;
using CalveTor.Potassium.Services.Contracts;

namespace Syretia.Cerium.Services
{
    /// <summary>
    /// The member's requests: assistance requests sent to Cerium, whose state is read from Cerium
    /// while one is active, and the workflows completed from action items. The requests are kept
    /// in one local file.
    /// </summary>
    public class RequestManagementService : IRequestManagementService
    {
        /// <summary>
        /// File name of the local store; renaming it would leave requests already stored under this
        /// name unread.
        /// </summary>
        private const string RequestStoreFilename = "CeriumRequests.dat";
        /// <summary>
        /// Fallback text used when Cerium gives no message or when an exception is caught.
        /// </summary>
        private const string GeneralErrorMessage = "An error has occurred. Please try again";

        /// <summary>
        /// Holds assistance requests and workflow requests together; the queries below filter by
        /// type where needed.
        /// </summary>
        private readonly LocalCollectionDataStore<RequestBase> _requestStore;
        private readonly object _pollingLock = new object();
        /// <summary>
        /// True while a polling loop task is running; it is read and written only under
        /// _pollingLock.
        /// </summary>
        private bool _isPolling;
        /// <summary>
        /// Set by a failed poll and cleared by the next successful one, so the recovery event is
        /// sent once after each run of failures.
        /// </summary>
        private bool _lastPollFailed;

        public RequestManagementService()
        {
            // The store must exist before StartPolling runs, because polling reads it to find a
            // request still active from an earlier run and resumes reading that request's state.
            _requestStore = new LocalCollectionDataStore<RequestBase>(RequestStoreFilename);
            StartPolling();
        }

        /// <summary>
        /// Resolved on every access, so the container must hold this registration whenever a method
        /// here runs.
        /// </summary>
        private static ICeriumClient CeriumClient => Container.Current.Resolve<ICeriumClient>();

        private static IUserManagementService UserManagementService => Container.Current.Resolve<IUserManagementService>();

        /// <summary>
        /// The newest assistance request that is not yet over.
        /// </summary>
        public AssistanceRequest GetActiveAssistanceRequest()
        {
            // With several active requests, the one with the latest CreationDateTime is chosen;
            // null is returned when none is active.
            return _requestStore.Items
                .OfType<AssistanceRequest>()
                .Where(r => r.IsActive)
                .OrderByDescending(r => r.CreationDateTime)
                .FirstOrDefault();
        }

        public List<RequestBase> GetLatestRequest(int count)
        {
            // Assistance and workflow requests are mixed, newest first. A count larger than the
            // store returns everything, and zero or a negative count returns an empty list.
            return _requestStore.Items.OrderByDescending(r => r.CreationDateTime).Take(count).ToList();
        }

        public void ClearAllRequests()
        {
            // Does not stop a running poll loop; the loop ends by itself at its next check,
            // because no active request remains.
            _requestStore.Clear();
        }

        /// <summary>
        /// Sends the request to Cerium; once Cerium takes it, it is kept as awaiting assignment and
        /// its state is read from then on.
        /// </summary>
        public async Task<CreateRequestResponse> CreateRequestAssistance(RequestAssistanceActionItem actionItem,
            Guid serviceDefinitionId, string vehicleKey, AddressLocation location, DateTime? scheduledDate)
        {
            // Any exception, such as one from a missing user or a null location, ends in a failed
            // response with the general message instead of propagating.
            try
            {
                var user = UserManagementService.GetUser();
                // The vehicle key is looked up in the cached policy. An unknown or null key, or a
                // missing policy, sends the request without a vehicle.
                var vehicle = user.Policy?.Vehicles?.FirstOrDefault(v => v.Key == vehicleKey);

                // The vehicle is copied field by field into the DTO that Cerium expects; the
                // address and the coordinates of the location are passed separately.
                var request = new GetAssistanceRequest(
                    user.ProfileId,
                    Guid.NewGuid(),
                    serviceDefinitionId,
                    vehicle == null ? null : new PolicyVehicleDto
                    {
                        Key = vehicle.Key,
                        LicensePlateNumber = vehicle.LicensePlateNumber,
                        Description = vehicle.Description,
                        CoverType = vehicle.CoverType,
                        EnabledServiceDefinitionIds = vehicle.EnabledServiceDefinitionIds
                    },
                    new LocationDto { Latitude = location.Latitude, Longitude = location.Longitude },
                    location.Address,
                    ApplicationInformation.Current.DeviceId,
                    ApplicationInformation.Current.LogicalDeviceId,
                    ApplicationInformation.Current.ProductPlatformId,
                    scheduledDate);

                // A fresh access token is obtained for each call before the request is sent.
                var response = await CeriumClient.RequestAssistance(request, await GetAccessToken().ConfigureAwait(false)).ConfigureAwait(false);
                // Cerium's own message is passed on when it has one.
                if (!response.IsSuccessful)
                    return new CreateRequestResponse { IsSuccessful = false, UiMessage = response.UiMessage ?? GeneralErrorMessage };

                // Only a request that Cerium accepted is kept. The BrokerageId from the response
                // is the key that CancelRequest and polling use later. The title prefers the
                // chosen service's display name over the action item's description.
                var assistanceRequest = new AssistanceRequest
                {
                    CreationDateTime = DateTime.UtcNow,
                    ServiceType = actionItem.ServiceType,
                    Vehicle = vehicle,
                    BrokerageId = response.BrokerageId,
                    ServiceDefinitionId = serviceDefinitionId,
                    Title = actionItem.SelectedService?.DisplayName ?? actionItem.Description,
                    Reference = response.Reference,
                    CaseServiceReference = response.CaseServiceReference,
                    AssistanceLocation = location,
                    ScheduledDate = scheduledDate,
                    RequestStateBase = new RequestStateBase { State = RequestState.AwaitingAssignment }
                };
                // The request is stored before StartPolling runs, so the polling check finds it as
                // active; in the reverse order no loop would start for it.
                _requestStore.AddItem(assistanceRequest);

                Messaging.Send(new AssistanceRequestCreatedEvent(assistanceRequest));
                // Does nothing if a loop is already running; that loop picks up this request as
                // the newest active one.
                StartPolling();

                return new CreateRequestResponse { IsSuccessful = true, Request = assistanceRequest };
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                return new CreateRequestResponse { IsSuccessful = false, UiMessage = GeneralErrorMessage };
            }
        }

        /// <summary>
        /// Asks Cerium to cancel the request, then marks the matching stored request cancelled.
        /// Success is returned once Cerium accepts, even if no local request matches.
        /// </summary>
        public async Task<Response> CancelRequest(Guid brokerageId)
        {
            try
            {
                var user = UserManagementService.GetUser();
                var request = new CancelAssistanceRequest
                {
                    CorrelationId = Guid.NewGuid(),
                    PlatformDeviceId = ApplicationInformation.Current.DeviceId,
                    LogicalDeviceId = ApplicationInformation.Current.LogicalDeviceId,
                    ProductPlatformId = ApplicationInformation.Current.ProductPlatformId,
                    BrokerageId = brokerageId,
                    CeriumProfileId = user.ProfileId
                };

                var response = await CeriumClient.CancelAssistanceRequest(request, await GetAccessToken().ConfigureAwait(false)).ConfigureAwait(false);
                if (!response.IsSuccessful)
                    return new Response { IsSuccessful = false, UiMessage = response.UiMessage ?? GeneralErrorMessage };

                // Looked up by brokerage id; if no local request matches, nothing is saved or
                // announced.
                var assistanceRequest = _requestStore.Items.OfType<AssistanceRequest>().FirstOrDefault(r => r.BrokerageId == brokerageId);
                if (assistanceRequest != null)
                {
                    assistanceRequest.RequestStateBase.State = RequestState.Cancelled;
                    // Save is needed because the stored item was changed in place rather than
                    // added.
                    _requestStore.Save();
                    Messaging.Send(new RequestUpdatedEvent(assistanceRequest));
                }

                return new Response { IsSuccessful = true };
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                return new Response { IsSuccessful = false, UiMessage = GeneralErrorMessage };
            }
        }

        /// <summary>
        /// Keeps the workflow the member completed from an action item, with the vehicle chosen
        /// for it.
        /// </summary>
        public void CreateWorkflowRequest(WorkflowCompletedEvent evt, WorkflowActionItem workflowActionItem, Vehicle selectedVehicle)
        {
            // No Cerium call is made. Workflow requests start in the Logged state and are never
            // polled, and selectedVehicle may be null.
            _requestStore.AddItem(new WorkflowRequest
            {
                CreationDateTime = DateTime.UtcNow,
                WorkflowName = evt.WorkflowName,
                ServiceType = workflowActionItem.ServiceType,
                Vehicle = selectedVehicle,
                RequestStateBase = new RequestStateBase { State = RequestState.Logged }
            });
        }

        /// <summary>
        /// Reads the state of the active request at once and then every few seconds, until no
        /// request is active. Only one reading runs at a time.
        /// </summary>
        private void StartPolling()
        {
            // The check and the set happen under one lock, so two callers cannot both start a
            // loop; with no active request, nothing starts.
            lock (_pollingLock)
            {
                if (_isPolling || GetActiveAssistanceRequest() == null)
                    return;

                _isPolling = true;
            }

            // The loop runs on the thread pool, and its first read happens immediately without any
            // delay.
            Task.Run(async () =>
            {
                while (true)
                {
                    await UpdateActiveRequestState().ConfigureAwait(false);

                    lock (_pollingLock)
                    {
                        // Checked under the same lock that StartPolling uses. A concurrent
                        // StartPolling call therefore either sees _isPolling true while this loop
                        // still finds the new request, or sees it false and starts a new loop.
                        if (GetActiveAssistanceRequest() == null)
                        {
                            _isPolling = false;
                            return;
                        }
                    }

                    // For example, with PeriodicSystemTasksInSeconds at 10, reads start at 0 s,
                    // then about 10 s after each read completes, so the interval also includes the
                    // request time.
                    await Task.Delay(TimeSpan.FromSeconds(Settings.PeriodicSystemTasksInSeconds)).ConfigureAwait(false);
                }
            });
        }

        /// <summary>
        /// Takes the state, provider and company Cerium has for the active request. A change is
        /// kept and announced; a failed reading is announced, as is the first success after one.
        /// </summary>
        private async Task UpdateActiveRequestState()
        {
            // Returns quietly if the request stopped being active between the loop's check and
            // this call.
            var assistanceRequest = GetActiveAssistanceRequest();
            if (assistanceRequest == null)
                return;

            try
            {
                var user = UserManagementService.GetUser();
                var request = new AssistanceRequestStateRequest
                {
                    CorrelationId = Guid.NewGuid(),
                    PlatformDeviceId = ApplicationInformation.Current.DeviceId,
                    LogicalDeviceId = ApplicationInformation.Current.LogicalDeviceId,
                    ProductPlatformId = ApplicationInformation.Current.ProductPlatformId,
                    BrokerageId = assistanceRequest.BrokerageId,
                    CeriumProfileId = user.ProfileId
                };

                var response = await CeriumClient.GetAssistanceRequestState(request, await GetAccessToken().ConfigureAwait(false)).ConfigureAwait(false);
                // A failed response is thrown, so the catch below handles it like any other
                // failure.
                if (!response.IsSuccessful)
                    throw new Exception("Reading the request state failed: " + response.UiMessage);

                // Only the first success after a failure sends the recovery event; further
                // successes send nothing.
                if (_lastPollFailed)
                {
                    _lastPollFailed = false;
                    Messaging.Send(new RequestStatePollingFirstSuccessAfterFailureEvent());
                }

                var state = ToRequestState(response.State);
                var provider = response.AssignedServiceProvider;
                // KnownAs is used when present; otherwise first name and surname are joined with a
                // space, so first name A and surname B give "A B".
                var providerName = provider == null ? null : provider.KnownAs ?? provider.Firstname + " " + provider.Surname;
                // A new AddressLocation is built on every poll, so the change check compares
                // coordinates rather than references.
                var providerLocation = provider?.Location == null ? null : new AddressLocation { Latitude = provider.Location.Latitude, Longitude = provider.Location.Longitude };
                var companyName = response.AssignedCompany?.Name;

                // Any difference in state, provider name, contact number, either coordinate or
                // company counts as a change.
                var changed = state != assistanceRequest.RequestStateBase.State
                              || providerName != assistanceRequest.ServiceProviderName
                              || provider?.ContactNumber != assistanceRequest.ServiceProviderContactNumber
                              || providerLocation?.Latitude != assistanceRequest.ServiceProviderLocation?.Latitude
                              || providerLocation?.Longitude != assistanceRequest.ServiceProviderLocation?.Longitude
                              || companyName != assistanceRequest.CompanyName;
                // An unchanged reply neither saves nor announces, so subscribers see events only
                // when something really changed.
                if (!changed)
                    return;

                // Provider fields are overwritten with null when Cerium no longer reports a
                // provider.
                assistanceRequest.RequestStateBase.State = state;
                assistanceRequest.ServiceProviderName = providerName;
                assistanceRequest.ServiceProviderContactNumber = provider?.ContactNumber;
                assistanceRequest.ServiceProviderLocation = providerLocation;
                assistanceRequest.CompanyName = companyName;
                // The change is persisted first and then announced.
                _requestStore.Save();

                Messaging.Send(new RequestUpdatedEvent(assistanceRequest));
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                // The flag is set on every failure, and the failure event is also sent on every
                // failed read, not only the first one.
                _lastPollFailed = true;
                Messaging.Send(new RequestStatePollingFailureEvent());
            }
        }

        /// <summary>
        /// A request waiting for manual assignment is still awaiting assignment.
        /// </summary>
        private static RequestState ToRequestState(AssistanceRequestState state)
        {
            // Both waiting states map to AwaitingAssignment. Any state not listed becomes NotSet,
            // which the change check then stores and announces like any other state.
            switch (state)
            {
                case AssistanceRequestState.AwaitingAssignment:
                case AssistanceRequestState.ManualAssignmentPending:
                    return RequestState.AwaitingAssignment;
                case AssistanceRequestState.ServiceProviderAssigned:
                    return RequestState.ServiceProviderAssigned;
                case AssistanceRequestState.CompanyAssigned:
                    return RequestState.CompanyAssigned;
                case AssistanceRequestState.Cancelled:
                    return RequestState.Cancelled;
                case AssistanceRequestState.Arrived:
                    return RequestState.Arrived;
                default:
                    return RequestState.NotSet;
            }
        }

        /// <summary>
        /// Calls a static helper on the UserManagementService class and passes it the resolved
        /// service; the qualified name selects the class, because the property here has the same
        /// name.
        /// </summary>
        private static Task<string> GetAccessToken() => Services.UserManagementService.GetAccessToken(UserManagementService);
    }
}
