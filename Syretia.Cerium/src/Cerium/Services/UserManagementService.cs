/*
 * Keeps one member record in a local item store and moves it through registration in a fixed
 * order. RegistrationUser stores a user awaiting OTP, SubmitOtp adds the username and holds the
 * password in memory, LogRegisteredUserIn signs in and saves the credentials, and
 * UpdatePolicyInformation with isRegistration marks the user Registered. Each step reads the
 * stored user that the step before it wrote. Server calls go through ICeriumClient with an access
 * token from Oxide, signing in again from saved credentials when no session is active.
 * RegistrationUser, SubmitOtp, UpdatePolicyInformation and SendRequestPolicyPdf log any exception
 * and return a failed Response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Syretia.Cerium.Common;
using Syretia.Cerium.Contracts;
using Syretia.Cerium.Contracts.Dtos;
using Syretia.Cerium.Contracts.Messages.Events;
using Syretia.Cerium.Common.Messages.Dtos;
using Syretia.Cerium.Common.Messages.Requests;
using Syretia.Cerium.Common.Messages.Responses;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Data;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Data.Oxide;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Nitrogen.Oxide;
using CalveTor.Potassium.Services.Contracts;

namespace Syretia.Cerium.Services
{
    /// <summary>
    /// The member on this device: registration with Cerium, the OTP that completes it, sign-in
    /// with the credentials Cerium then gives, and the policy read for the member's profile.
    /// The member is kept in one local file.
    /// </summary>
    public class UserManagementService : IUserManagementService
    {
        /// <summary>
        /// The store is bound to this file name. ClearUser replaces the stored item with an empty
        /// User.
        /// </summary>
        private const string UserStoreFilename = "CeriumUser.dat";
        /// <summary>
        /// Used by Failed whenever it is passed a null message, which includes every caught
        /// exception.
        /// </summary>
        private const string GeneralErrorMessage = "An error has occurred. Please try again";

        /// <summary>
        /// Holds the single member record. GetUser reads its Item and UpdateUser writes it, so a
        /// change is kept by writing the whole User back.
        /// </summary>
        private readonly LocalItemDataStore<User> _userStore;

        /// <summary>
        /// The password Cerium gave with the OTP reply, until the sign-in saves it with the account.
        /// </summary>
        private string _registrationPassword;

        public UserManagementService()
        {
            _userStore = new LocalItemDataStore<User>(UserStoreFilename);
        }

        /// <summary>
        /// Resolved from the container on each access, so the registration current at call time is
        /// used.
        /// </summary>
        private static ICeriumClient CeriumClient => Container.Current.Resolve<ICeriumClient>();

        private static IAuthenticationService AuthenticationService => Container.Current.Resolve<IAuthenticationService>();

        public User GetUser()
        {
            return _userStore.Item;
        }

        public bool HasUser()
        {
            // Null-safe. With no stored user, or a user still awaiting the OTP, this gives false,
            // because only Registered counts.
            return GetUser()?.RegistrationState == RegistrationState.Registered;
        }

        public void UpdateUser(User user)
        {
            _userStore.SetItem(user);
        }

        public void ClearUser()
        {
            // The empty record is stored first, and then the Oxide session is ended, so both the
            // local member and the sign-in are dropped.
            _userStore.SetItem(new User());
            Oxide.Logout();
        }

        /// <summary>
        /// A registered member with no details, as a developer starts with on the environment.
        /// </summary>
        public void AddDebugUser(AppEnvironment environment)
        {
            // The record gets a fresh UserId and the Registered state, but no ProfileId, username
            // or policy.
            UpdateUser(new User { UserId = Guid.NewGuid(), RegistrationState = RegistrationState.Registered });
        }

        /// <summary>
        /// Cerium makes a profile for the member and sends an OTP to the mobile number; the member
        /// then awaits that OTP.
        /// </summary>
        public async Task<Response> RegistrationUser(string firstname, string surname, string mobileNumber, string identificationNumber)
        {
            // Failures while building the request or calling the client are logged and become a
            // failed Response with the general message.
            try
            {
                // Each call gets a fresh correlation id. The device and platform ids come from
                // ApplicationInformation.Current.
                var request = new RegistrationRequest
                {
                    CorrelationId = Guid.NewGuid(),
                    PlatformDeviceId = ApplicationInformation.Current.DeviceId,
                    LogicalDeviceId = ApplicationInformation.Current.LogicalDeviceId,
                    ProductPlatformId = ApplicationInformation.Current.ProductPlatformId,
                    Firstname = firstname,
                    Surname = surname,
                    MobileNumber = mobileNumber,
                    IdentificationNumber = identificationNumber
                };

                var response = await CeriumClient.Register(request).ConfigureAwait(false);
                // A success reply without a profile id is treated as a failure, because the OTP
                // and policy requests both need that id.
                if (!response.IsSuccessful || response.CeriumProfileId == null)
                    return Failed(response.UiMessage);

                // Replaces any stored member with a new UserId. The AwaitingOtpVerfication state
                // keeps HasUser false until the policy read at registration.
                UpdateUser(new User
                {
                    UserId = Guid.NewGuid(),
                    ProfileId = response.CeriumProfileId.Value,
                    Firstname = firstname,
                    Surname = surname,
                    MobileNumber = mobileNumber,
                    IdentificationNumber = identificationNumber,
                    RegistrationState = RegistrationState.AwaitingOtpVerfication
                });

                return Succeeded();
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                // Null makes Failed fall back to GeneralErrorMessage.
                return Failed(null);
            }
        }

        /// <summary>
        /// An accepted OTP comes with the member's sign-in name and password; the member is signed
        /// in with them and the policy is read, which completes the registration.
        /// </summary>
        public async Task<Response> SubmitOtp(Guid profileId, string otp)
        {
            try
            {
                // The caller passes the profileId, which is expected to be the ProfileId that
                // RegistrationUser stored.
                var request = new SubmitOtpVerificationRequest
                {
                    CorrelationId = Guid.NewGuid(),
                    PlatformDeviceId = ApplicationInformation.Current.DeviceId,
                    LogicalDeviceId = ApplicationInformation.Current.LogicalDeviceId,
                    ProductPlatformId = ApplicationInformation.Current.ProductPlatformId,
                    CeriumProfileId = profileId,
                    Otp = otp
                };

                var response = await CeriumClient.SubmitOtpVerification(request).ConfigureAwait(false);
                // On a rejected OTP nothing stored changes, so the member can submit another OTP.
                if (!response.IsSuccessful)
                    return Failed(response.UiMessage);

                // Reads the record stored by RegistrationUser. The username is written to the file
                // at once, while the password stays in memory only.
                var user = GetUser();
                user.Username = response.Username;
                UpdateUser(user);
                // The password lives only in this field until LogRegisteredUserIn hands it to the
                // authentication service, so it does not survive a restart before then.
                _registrationPassword = response.Password;

                // The sign-in must come before the policy read, because UpdatePolicyInformation
                // needs an access token.
                var login = await LogRegisteredUserIn().ConfigureAwait(false);
                if (!login.IsSuccessful)
                    return login;

                // isRegistration true makes this read the step that sets Registered. If the read
                // fails, the member keeps the awaiting state with the username saved.
                return await UpdatePolicyInformation(isRegistration: true).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                return Failed(null);
            }
        }

        /// <summary>
        /// Signs in with the credentials of the OTP reply and keeps them with the account, so later
        /// sign-ins need no password.
        /// </summary>
        public async Task<Response> LogRegisteredUserIn()
        {
            var user = GetUser();
            // Uses the in-memory password. After a successful sign-in the field is cleared, so a
            // later call passes null.
            var login = await AuthenticationService.Login(user.Username, _registrationPassword).ConfigureAwait(false);
            if (!login.LoggedInSuccessfully)
                return Failed(login.FailedUiMessage);

            // The credentials are saved only after a successful sign-in. The field is then cleared
            // so the password is no longer held here.
            AuthenticationService.SaveUserCreditials(user.Username, _registrationPassword);
            _registrationPassword = null;
            return Succeeded();
        }

        public async Task ForceAutoLogin(Guid userId)
        {
            var user = GetUser();
            // Returns without signing in when there is no user, when the id differs from the
            // stored one, or before an OTP reply has set a username.
            if (user == null || user.UserId != userId || string.IsNullOrEmpty(user.Username))
                return;

            var login = await AuthenticationService.LoginForCreditialSavedUser(user.Username).ConfigureAwait(false);
            // A failed automatic sign-in only logs a warning, and callers carry on with whatever
            // token Oxide holds.
            if (!login.LoggedInSuccessfully)
                Logger.LogWarning("Automatic sign-in failed: " + login.FailedUiMessage, login.Exception);
        }

        /// <summary>
        /// Reads the policy of the member's profile and keeps it. At registration a policy read
        /// makes the member registered. PolicyInformationUpdatedEvent follows every read.
        /// </summary>
        public async Task<Response> UpdatePolicyInformation(bool isRegistration = false)
        {
            try
            {
                // The token is awaited first, which may sign in, and only then is the request sent
                // for the stored ProfileId.
                var response = await CeriumClient.GetPolicyInformation(PolicyRequestFor(GetUser()), await GetAccessToken().ConfigureAwait(false)).ConfigureAwait(false);
                if (!response.IsSuccessful)
                    return Failed(response.UiMessage);

                var user = GetUser();
                // Each successful read replaces the policy. A null policy DTO stores null, which
                // the landing decision treats as having no active policy.
                user.Policy = ToPolicy(response.Policy, response.IsPolicyActive);
                if (isRegistration)
                    user.RegistrationState = RegistrationState.Registered;
                UpdateUser(user);

                // Sent only on success, after the user is saved, so subscribers read the new
                // policy. Failed reads send nothing.
                Messaging.Send(new PolicyInformationUpdatedEvent());
                return Succeeded();
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                return Failed(null);
            }
        }

        public async Task<Response> SendRequestPolicyPdf()
        {
            try
            {
                var response = await CeriumClient.RequestPolicyPdf(PolicyRequestFor(GetUser()), await GetAccessToken().ConfigureAwait(false)).ConfigureAwait(false);
                // Only success or failure is reported, and nothing is stored.
                return response.IsSuccessful ? Succeeded() : Failed(response.UiMessage);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                return Failed(null);
            }
        }

        /// <summary>
        /// Shows the tenant's release notes, newest first.
        /// </summary>
        public void ShowReleaseNotes()
        {
            var releaseNotes = ApplicationInformation.Current.TenantConfig.ReleaseNotes;
            // Without configured release notes, no alert is shown.
            if (releaseNotes == null)
                return;

            var text = new StringBuilder();
            // For each note, its version goes on one line and its items follow one per line, in
            // the order GetAllReleaseNotes returns them.
            foreach (var note in releaseNotes.GetAllReleaseNotes())
                text.AppendLine(note.Version + "\n" + note.ReleaseNoteItemsToString("\n"));

            UserNotificationHelper.ShowAlert(ApplicationInformation.Current.TenantConfig.ApplicationTitle, text.ToString());
        }

        private Task<string> GetAccessToken() => GetAccessToken(this);

        /// <summary>
        /// The member's access token, signing in again first when there is none. The request
        /// service asks for it through the same rule.
        /// </summary>
        internal static async Task<string> GetAccessToken(IUserManagementService users)
        {
            // Signs in from saved credentials only when Oxide reports no session. The token is
            // read after that attempt, whether or not it succeeded.
            if (!Oxide.IsLoggedIn)
                await users.ForceAutoLogin(users.GetUser().UserId).ConfigureAwait(false);

            return Oxide.LoggedInAccessToken;
        }

        /// <summary>
        /// Shared by the policy read and the PDF request. It carries both device ids, the stored
        /// profile id and the product platform id.
        /// </summary>
        private static GetPolicyInformationRequest PolicyRequestFor(User user) => new GetPolicyInformationRequest(
            ApplicationInformation.Current.DeviceId,
            ApplicationInformation.Current.LogicalDeviceId,
            user.ProfileId,
            ApplicationInformation.Current.ProductPlatformId);

        private static Policy ToPolicy(PolicyDto policy, bool isActive)
        {
            // A null DTO maps to a null policy.
            if (policy == null)
                return null;

            return new Policy
            {
                PolicyNumber = policy.PolicyNumber,
                IsActive = isActive,
                EnabledServices = (policy.EnabledServices ?? Enumerable.Empty<EnabledServiceDto>())
                    .Select(s => new EnabledService
                    {
                        DisplayName = s.DisplayName,
                        ServiceDefinitionId = s.ServiceDefinitionId,
                        RequiresVehicleSelection = s.RequiresVehicleSelection,
                        RequiresDestinationSelection = s.RequiresDestinationSelection,
                        ServiceGroupings = SplitGroupings(s.Groupings)
                    }).ToList(),
                Vehicles = (policy.Vehicles ?? Enumerable.Empty<PolicyVehicleDto>())
                    .Select(v => new Vehicle
                    {
                        Key = v.Key,
                        LicensePlateNumber = v.LicensePlateNumber,
                        Description = v.Description,
                        CoverType = v.CoverType,
                        EnabledServiceDefinitionIds = (v.EnabledServiceDefinitionIds ?? Enumerable.Empty<Guid>()).ToList()
                    }).ToList()
            };
        }

        /// <summary>
        /// Cerium sends the groupings of a service as one comma-separated text.
        /// </summary>
        private static List<string> SplitGroupings(string groupings)
        {
            // Example: "a, b,,c " splits into "a", " b" and "c " (the empty entry is dropped),
            // which trim to "a", "b" and "c". Null gives an empty list.
            return (groupings ?? string.Empty)
                .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(g => g.Trim())
                .ToList();
        }

        private static Response Succeeded() => new Response { IsSuccessful = true };

        /// <summary>
        /// Because of the null fallback, a failed Response always carries a UiMessage.
        /// </summary>
        private static Response Failed(string uiMessage) => new Response { IsSuccessful = false, UiMessage = uiMessage ?? GeneralErrorMessage };
    }
}
