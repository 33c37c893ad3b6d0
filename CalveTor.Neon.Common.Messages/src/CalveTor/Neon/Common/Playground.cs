/*
 * Builds one instance of each device and provider message type and discards every result. The
 * calls are grouped into registration, password reset, vehicle link, service request, and device
 * activation and query messages. Nothing is kept, so the effect is that each call must match a
 * current constructor signature to compile, plus whatever the called constructors do themselves.
 * The class is internal and its only constructor is private, so only code inside the class could
 * run it.
 */
using System;
using System.Collections.Generic;
using CalveTor.Neon.Common.Enums;
using CalveTor.Neon.Common.Messages.Commands.Device;
using CalveTor.Neon.Common.Messages.Commands.Provider;
using CalveTor.Neon.Common.Messages.Dtos;
using CalveTor.Neon.Common.Messages.Events.Device;
using CalveTor.Neon.Common.Messages.Events.Provider;
using CalveTor.Neon.Common.Messages.Requests.Provider;
using CalveTor.Neon.Common.Messages.Responses.Provider;
using GuidKeyValueDto = CalveTor.Neon.Common.Messages.GuidKeyValueDto;
using LocationDto = CalveTor.Neon.Common.Messages.LocationDto;


namespace CalveTor.Neon.Common
{
    internal class Playground
    {
        #region Constructors

        private Playground()
        {
            // Fixed strings reused by every call that takes a device id or mobile number, so all
            // groups share one value of each.
            const string deviceId1 = "DeviceID";
            const string mobileNumber1 = "mobileNumber";

            // Each is generated once and passed to several constructors: personId to the
            // registration, vehicle and activation calls, and logicalDeviceId to the OTP and
            // activation calls.
            var personId = Guid.NewGuid();
            var logicalDeviceId = Guid.NewGuid();
            const string randomReason = "it broke";

            Guid.NewGuid();
            // Passed to every call from the offer event through the completion event, and to the
            // state request and response, so they all carry one shared id.
            Guid someCommandId = Guid.NewGuid();
            Guid.NewGuid();
            Guid eventTriggererId = Guid.NewGuid();
            Guid.NewGuid();
            DeviceInfoDto deviceInfo = new DeviceInfoDto();
            Guid.NewGuid();
            // Shared by the cancellation and completion commands below.
            Guid physicalDevicePersonLinkId = Guid.NewGuid();
            Guid completedServiceRequestStepId = Guid.NewGuid();


            // The submit-identifier and submit-OTP commands each appear twice with identical
            // arguments, once before and once after the OTP rejection event.
            new RegistrationSubmitIdentifierCommand(mobileNumber1, deviceId1, default);
            new RegistrationIdentifiedEvent(personId, Guid.NewGuid());
            new RegistrationNotIdentifiedEvent(randomReason, Guid.NewGuid());
            new RegistrationSubmitOtpCommand(personId, mobileNumber1, "otp", logicalDeviceId, deviceId1, Guid.NewGuid());
            new RegistrationOtpRejectedEvent(randomReason, Guid.NewGuid());
            new RegistrationSubmitIdentifierCommand(mobileNumber1, deviceId1, default);
            new RegistrationSubmitOtpCommand(personId, mobileNumber1, "otp", logicalDeviceId, deviceId1, Guid.NewGuid());
            // Built with the flag false and a null username, then with true and a username,
            // covering both forms of the event.
            new RegistrationOtpValidatedEvent(false, null, "firstname", "surname", Guid.NewGuid());
            new RegistrationOtpValidatedEvent(true, "username", "firstname", "surname", Guid.NewGuid());
            new RegistrationCreateSignInAccountCommand(personId, "password", mobileNumber1, "otp", deviceId1, Guid.NewGuid());
            new RegistrationSignInAccountCreatedEvent("username", Guid.NewGuid());
            new RegistrationSignInAccountCreationFailedEvent(randomReason, Guid.NewGuid());

            // These calls pass Guid.Empty as their final id argument, and the reset command itself
            // takes no such id.
            new RequestPasswordResetCommand("username", deviceId1, Guid.Empty);
            new ResetPasswordRequestFailedEvent(randomReason, Guid.Empty);
            new ResetPasswordRequestSucceededEvent(Guid.Empty);
            new ResetPasswordCommand(mobileNumber1, "username", "newPassword", "otp", deviceId1);
            new PasswordResetSucceededEvent(Guid.Empty);
            new PasswordResetFailedEvent(randomReason, Guid.Empty);

            new LinkVehicleCommand(personId, new ScannedVehicleLicenseDiskDto(), deviceId1, Guid.NewGuid());
            // Built twice, differing only in the fourth argument, true and then false.
            new LinkVehicleSucceededEvent(personId, Guid.NewGuid(), Guid.NewGuid(), true, Guid.NewGuid());
            new LinkVehicleSucceededEvent(personId, Guid.NewGuid(), Guid.NewGuid(), false, Guid.NewGuid());
            new LinkVehicleFailedEvent(string.Empty, Guid.NewGuid());

            // Carries a 45-second TimeSpan and a device id string different from deviceId1.
            new ServiceRequestOfferedToProviderEvent(new GuidKeyValueDto(), new LocationDto(), new LocationDto(), someCommandId, "RandomDeviceId", "Instructions", TimeSpan.FromSeconds(45), Guid.NewGuid());
            new ServiceRequestOfferToProviderRevokedEvent(someCommandId, deviceId1, Guid.NewGuid());
            new DeclineServiceRequestCommand(eventTriggererId, someCommandId, new LocationDto(), deviceId1, DeclineMechanism.Automatic, "Dead on arrival", Guid.NewGuid());
            new DeclinedServiceRequestEvent(someCommandId, deviceId1, Guid.NewGuid());
            new AcceptServiceRequestCommand(eventTriggererId, someCommandId, new LocationDto(), deviceId1, Guid.NewGuid());
            new AcceptServiceRequestFailedEvent(Guid.Empty, deviceId1, randomReason, Guid.Empty);
            // Takes an empty workflow list, the shared person link id and a trailing true flag.
            new CancelAcceptanceOfAssignedServiceRequestCommand(someCommandId, new LocationDto(), deviceId1, CancellationMechanism.ServiceProvider, CancellationReason.NotSet, "comment", new List<CompletedCarbonWorkflow>(), physicalDevicePersonLinkId, Guid.NewGuid(), true, default);
            new ServerUnassignedServiceRequestEvent(someCommandId, deviceId1, randomReason, Guid.NewGuid());
            new ArriveAtServiceRequestLocationCommand(someCommandId, new LocationDto(), deviceId1, Guid.Empty);
            new ProviderArrivedAtServiceRequestEvent(someCommandId, deviceId1, Guid.Empty);
            new CompleteServiceRequestCommand(completedServiceRequestStepId, physicalDevicePersonLinkId, new List<CompletedCarbonWorkflow>(), false, CompletionMechanism.Workflow, CompletionReason.AllWorkflowsCompleted, null, true, someCommandId, new LocationDto(), deviceId1, Guid.Empty);
            new ProviderCompletedServiceRequestEvent(someCommandId, deviceId1, Guid.Empty);

            new ActivatePersonOnDeviceCommand(logicalDeviceId, personId, deviceInfo, null, deviceId1);
            new ActivatePersonOnDeviceFailedEvent(randomReason, Guid.Empty);
            // All six leading arguments are null.
            new ActivatePersonOnDeviceSucceededEvent(null, null, null, null, null, null, Guid.Empty);
            new IdentityRequestedEvent(Guid.Empty);
            new SendProviderIdentityCommand(eventTriggererId, TowOperatorStatus.EnRoute, deviceId1, default);
            new ServiceRequestStateForProviderRequest(someCommandId, new LocationDto(), deviceId1, default);
            new ServiceRequestStateForProviderResponse(someCommandId, RequestState.Completed, new GuidKeyValueDto(), new LocationDto(), new LocationDto(), DateTime.Now, default, default, default, default, Guid.Empty);
            new NotifyConnectionEstablishedCommand(deviceId1, default);
        }

        #endregion
    }
}
