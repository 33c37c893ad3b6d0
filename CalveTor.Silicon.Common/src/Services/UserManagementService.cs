/*
 * Keeps a locally persisted list of app users and drives their registration, PIN reset, login and
 * stockyard refresh in response to commands received over the messaging bus. The constructor
 * creates two remote clients, opens the user store and subscribes the handlers, so the service
 * starts reacting as soon as it is constructed. The registration and PIN handlers share one
 * pattern: read the user from the store, await a call on the registration client, read the user
 * again, change its state, persist it through UpdateUser (which also broadcasts UserUpdatedEvent)
 * and send a success event. A server refusal or a caught exception becomes a single failure event
 * carrying the server's UI message or a general message. Stockyard refreshes share one in-flight
 * task, and a refresh that finds a logged-in user ends by rebuilding the workflow sources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Ioc;
using CalveTor.Nitrogen.Carbonite.Portable.Dtos;
using CalveTor.Nitrogen.Carbonite.Portable.Messages;
using CalveTor.Nitrogen.Carbonite.Portable.ViewModels;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Contracts.Messages;
using CalveTor.Nitrogen.Common.Contracts.Messages.Commands;
using CalveTor.Nitrogen.Common.Contracts.Messages.Events;
using CalveTor.Nitrogen.Common.Data;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Data.Oxide;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.ExtensionMethods;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Nitrogen.Common.Views;
using CalveTor.Nitrogen.Oxide;
using CalveTor.Potassium.Data;
using CalveTor.Potassium.Data.Registration;
using CalveTor.Potassium.Data.Registration.Request;
using CalveTor.Potassium.Data.Registration.Response;
using CalveTor.Potassium.Services;
using CalveTor.Silicon.Common.Common;
using CalveTor.Silicon.Common.Contracts;
using CalveTor.Silicon.Common.Contracts.Dtos;
using CalveTor.Silicon.Common.Contracts.Messages.Command;
using CalveTor.Silicon.Common.Contracts.Messages.Event;
using CalveTor.Silicon.Common.ExtensionMethods;
using Xamarin.Forms;
using Container = CalveTor.Nitrogen.Common.Data.Container.Container;

namespace CalveTor.Silicon.Common.Services
{
    public class UserManagementService : IUserManagementService
    {
        /// <summary>
        /// Sent with every registration and workflow request and used to choose the login feedback
        /// text; it is settable only from outside, so it must be set before commands arrive or
        /// requests carry its default value.
        /// </summary>
        public MobileApplicationEnum AppType { get; set; }
        
        /// <summary>
        /// Used whenever the server gives no UI message or an exception is caught, so the failure
        /// events always carry some text.
        /// </summary>
        private const string GeneralErrorMessage = "An error has occurred. Please try again";

        /// <summary>
        /// Passed to PersistedCollection as the store's file name; another name would open a
        /// different store, and users saved under this one would no longer be found.
        /// </summary>
        private const string UserStoreFilename = "UserStore.db3";
        /// <summary>
        /// The store holds all user state; handlers read users back from it after each await
        /// instead of relying on the instance they held before.
        /// </summary>
        private readonly PersistedCollection<User> _userStore;
        private readonly RegistrationClient _registrationClient;
        /// <summary>
        /// Holds the refresh that is running or last ran, so RefreshStockyards can give concurrent
        /// callers the same task; it is null until the first refresh.
        /// </summary>
        private Task _refreshStockyardsTask;
        private readonly GeneralMobileAppClient _generalMobileAppClient;
        /// <summary>
        /// Read at construction and read again when DeviceIdResolved arrives, so requests sent
        /// before that message use whatever ApplicationInformation held at construction.
        /// </summary>
        private string _deviceId { get; set; }
        /// <summary>
        /// Mobile number of the debug user; AddDebugUser looks users up by it, so constructing the
        /// service again does not add a second copy.
        /// </summary>
        private const string DebugStagingUserCellphoneNumber = "27820000000";


        /// <summary>
        /// Set only after a logged-in user is found during a refresh and cleared when the refresh
        /// ends; read through IsBusyRefreshingStockyards.
        /// </summary>
        private bool _isBusyRefreshingStockyards;

        /// <summary>
        /// The store must exist before SubscribeToMessages and AddDebugUsersForStaging, because the
        /// debug user step reads and writes it and the handlers use it.
        /// </summary>
        public UserManagementService()
        {
            _registrationClient = new RegistrationClient(CalveTorInfrastructure.PotassiumUrl);
            _generalMobileAppClient = new GeneralMobileAppClient(CalveTorInfrastructure.PotassiumUrl);
            _deviceId = ApplicationInformation.Current.DeviceId;
            _userStore = new PersistedCollection<User>(UserStoreFilename);
            SubscribeToMessages();
            AddDebugUsersForStaging();
        }

        /// <summary>
        /// Adds one fixed debug user whose username is the text form of its provider person id.
        /// </summary>
        private void AddDebugUsersForStaging()
        {
            Guid providerPersonId = Guid.Parse("f44b2e45-43a2-497a-a6f3-c869ff9eb183");
            AddDebugUser("Staging", "User", providerPersonId.ToString(), DebugStagingUserCellphoneNumber, providerPersonId);
        }

        /// <summary>
        /// Adds the user only when no stored user has that number, then sets the states in the
        /// order the normal flow reaches them, so it ends Registered and is returned by
        /// GetAllRegisteredUsers. AddUser sends no UserUpdatedEvent.
        /// </summary>
        private void AddDebugUser(string firstname, string surname, string username, string mobileNumber, Guid providerPersonId)
        {
            User user = GetUserByCellphoneNumber(mobileNumber);
            if (user == null)
            {
                user = new User(mobileNumber) { Firstname = firstname, Surname = surname, PersonId = providerPersonId, Username = username };
                user.SetState(UserRegisteringState.OtpRequested);
                user.SetState(UserRegisteringState.Verified);
                user.SetState(UserRegisteringState.Registered);
                AddUser(user);
            }
        }

    
        /// <summary>
        /// Subscribes with this instance as the recipient, so each command type sent on the bus
        /// reaches the matching handler below.
        /// </summary>
        private void SubscribeToMessages()
        {
            Messaging.Subscribe<LoginUserCommand>(this, HandleLoginUserCommand);
            Messaging.Subscribe<LogoutUserCommand>(this, HandleLogoutUserCommand);
            Messaging.Subscribe<ConfirmPersonExistanceCommand>(this, HandleConfirmPersonExistanceCommand);
            Messaging.Subscribe<CancelRegisteringUserCommand>(this, HandleCancelRegisteringUserCommand);
            Messaging.Subscribe<ValidateOtpCommand>(this, HandleValidateOtpCommand);
            Messaging.Subscribe<RegisterUserCommand>(this, HandleRegisterUserCommand);
            Messaging.Subscribe<RequestPinResetOtpCommand>(this, HandleRequestPinResetOtpCommand);
            Messaging.Subscribe<ResetUserPinCommand>(this, HandleResetUserPinCommand);
            Messaging.Subscribe<CancelPasswordResetCommand>(this, HandleCancelPasswordResetCommand);
            Messaging.Subscribe<RefreshStockyardsCommand>(this, HandleRefreshStockyardsCommand);
            Messaging.Subscribe<DeviceIdResolved>(this, HandleDeviceIdResolved);
            Messaging.Subscribe<VersionedBlobChangedEvent>(this, HandleVersionedBlobChangedEvent);
            Messaging.Subscribe<ApplicationSettingChangedEvent>(this, HandleApplicationSettingChangedEvent);
        }

        private void HandleApplicationSettingChangedEvent(ApplicationSettingChangedEvent obj)
        {
            string changed = obj.PropertyName;
        }

        private void HandleVersionedBlobChangedEvent(VersionedBlobChangedEvent obj)
        {
            string changed = "blobSettingsVersionChanged";
        }

        /// <summary>
        /// Takes the id from ApplicationInformation again rather than from the message, and later
        /// requests use the new value.
        /// </summary>
        private void HandleDeviceIdResolved(DeviceIdResolved obj)
        {
            _deviceId = ApplicationInformation.Current.DeviceId;
        }
        
        /// <summary>
        /// Nothing awaits an async void handler, so exceptions must be caught here.
        /// RefreshStockyards may return a refresh that is already running instead of starting a new
        /// one.
        /// </summary>
        private async void HandleRefreshStockyardsCommand(RefreshStockyardsCommand cmd)
        {
            try
            {
                await RefreshStockyards().ConfigureAwait(false);
            }
            catch(Exception e)
            {
                Logger.LogException(e);
            }
        }

        /// <summary>
        /// Looks the user up by stored Id and logs in with the stored username and the message's
        /// password; an unknown id sends a failure event straight away.
        /// </summary>
        private void HandleLoginUserCommand(LoginUserCommand message)
        {
            User user = GetUser(message.UserId);
            if (user == null)
            {
                Messaging.Send(new UserLoggedInFailureEvent("Could not find user"));
                return;
            }
            AutoLoginUser(user.UserId, user.Username, message.Password);
        }
        
        private void HandleLogoutUserCommand(LogoutUserCommand message)
        {
            LogCurrentUserOut();
        }

        /// <summary>
        /// On a first request, any unfinished registering user is removed without an event and a
        /// new user is added for the number; a resend keeps the existing user and only asks for
        /// another OTP. This keeps at most one unregistered user from this path, so
        /// GetRegisteringUser below finds the one just added.
        /// </summary>
        private async void HandleConfirmPersonExistanceCommand(ConfirmPersonExistanceCommand message)
        {
            string errorMessage = null;
            try
            {
                if (!message.IsResend)
                {
                    CancelRegisteringUser(false);
                    User user = new User(message.CellphoneNumber);
                    AddUser(user);
                }

                RequestOtpResponse response = await _registrationClient.RequestOtp(
                        new RequestOtpRequest(_deviceId, AppType,
                            message.CellphoneNumber))
                    .ConfigureAwait(false);
                if (!response.OtpSentSuccessfully)
                {
                    errorMessage = response.UiErrorMessage ?? GeneralErrorMessage;
                }
                else
                {
                    // After a successful send the user gets the OtpRequested state. If no
                    // registering user is found, neither a success nor a failure event is sent.
                    User user = GetRegisteringUser();
                    if (user != null)
                    {
                        user.SetState(UserRegisteringState.OtpRequested);
                        UpdateUser(user);
                        Messaging.Send(new ConfirmPersonExistanceSuccessEvent(user.UserId));
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                errorMessage = GeneralErrorMessage;
            }

            if (!string.IsNullOrWhiteSpace(errorMessage))
            {
                Messaging.Send(new ConfirmPersonExistanceFailureEvent(errorMessage));
            }
        }
        
        private void HandleCancelRegisteringUserCommand(CancelRegisteringUserCommand message)
        {
            CancelRegisteringUser();
        }

        /// <summary>
        /// The OTP is stored before the server call because HandleRegisterUserCommand later sends
        /// LastSubmittedOtp together with the PIN. An unknown user id returns without sending any
        /// event.
        /// </summary>
        private async void HandleValidateOtpCommand(ValidateOtpCommand message)
        {
            string errorMessage = null;
            try
            {
                User user = GetUser(message.UserId);
                if (user == null)
                {
                    return;
                }
                user.LastSubmittedOtp = message.Otp;
                UpdateUser(user);

                ValidateOtpResponse response =
                    await _registrationClient.ValidateOtp(new ValidateOtpRequest(_deviceId, AppType, user.MobileNumber, message.Otp))
                        .ConfigureAwait(false);
                if (!response.IsValidOtp)
                {
                    errorMessage = response.UiErrorMessage ?? GeneralErrorMessage;
                }
                else
                {
                    // Reads the user from the store again after the await. If the user was removed
                    // in the meantime, the next call throws on null, the catch replaces it with
                    // the general message and a failure event is sent.
                    user = GetUser(message.UserId);
                    // A person who already has a login is registered at once; otherwise the user
                    // is only verified and still has to be created through RegisterUserCommand
                    // with a PIN.
                    if (response.Person.HasUserLogin)
                    {
                        user.Register(response.Person.PersonId, response.Person.Username, response.Person.Firstname, response.Person.Surname, response.Person.KnownAs);
                        UpdateUser(user);
                        Messaging.Send(new RegisterUserSuccessEvent());
                    }
                    else
                    {
                        user.Verify(response.Person.PersonId, response.Person.Firstname, response.Person.Surname);
                        UpdateUser(user);
                        Messaging.Send(new UserVerifiedEvent());
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                errorMessage = GeneralErrorMessage;
            }

            if (!string.IsNullOrWhiteSpace(errorMessage))
            {
                Messaging.Send(new ValidateOTPFailureEvent(errorMessage));
            }

        }

        /// <summary>
        /// Sends the OTP saved by HandleValidateOtpCommand together with the new PIN, so validation
        /// has to run first for the request to carry an OTP.
        /// </summary>
        private async void HandleRegisterUserCommand(RegisterUserCommand message)
        {
            string errorMessage = null;
            try
            {
                User user = GetUser(message.UserId);
                if (user == null)
                {
                    return;
                }

                CreateUserResponse response =
                    await _registrationClient.CreateUser(new CreateUserRequest(_deviceId, AppType, user.MobileNumber, user.LastSubmittedOtp, message.Pin))
                        .ConfigureAwait(false);
                if (!response.UserCreated)
                {
                    errorMessage = response.UiErrorMessage ?? GeneralErrorMessage;
                }
                else
                {
                    user = GetUser(message.UserId);
                    user.Register(response.Person.PersonId, response.Person.Username, response.Person.Firstname, response.Person.Surname, response.Person.KnownAs);
                    UpdateUser(user);
                    Messaging.Send(new RegisterUserSuccessEvent());
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                errorMessage = GeneralErrorMessage;
            }

            if (!string.IsNullOrWhiteSpace(errorMessage))
            {
                Messaging.Send(new RegisterUserFailureEvent(errorMessage));
            }
        }

        /// <summary>
        /// Clears any other user's reset flag without an event, then marks this user and persists
        /// it before the server call. If the request fails, the flag stays set and
        /// GetResettingPasswordUser still returns this user.
        /// </summary>
        private async void HandleRequestPinResetOtpCommand(RequestPinResetOtpCommand message)
        {
            string errorMessage = null;
            try
            {
                User user = GetUser(message.UserId);
                if (user == null)
                {
                    return;
                }

                CancelPasswordResetting(false);
                user.IsBusyResettingPassword = true;
                UpdateUser(user);

                RequestResetPasswordOtpResponse response =
                    await _registrationClient.RequestResetPasswordOtp(new RequestResetPasswordOtpRequest(_deviceId,AppType,
                            user.PersonId))
                        .ConfigureAwait(false);
                if (!response.OtpSentSuccessfully)
                {
                    errorMessage = response.UiErrorMessage ?? GeneralErrorMessage;
                }
                else
                {
                    user = GetUser(message.UserId);
                    // Recorded only after the server confirms that the OTP was sent.
                    user.HasPasswordPinOtpRequested = true;
                    UpdateUser(user);
                    Messaging.Send(new RequestPinResetOtpSuccessEvent());
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                errorMessage = GeneralErrorMessage;
            }

            if (!string.IsNullOrWhiteSpace(errorMessage))
            {
                Messaging.Send(new RequestPinResetOtpFailureEvent(errorMessage));
            }
        }

        /// <summary>
        /// Sends the OTP and the new PIN in one request; the reset flag is cleared only when the
        /// server accepts the OTP.
        /// </summary>
        private async void HandleResetUserPinCommand(ResetUserPinCommand message)
        {
            string errorMessage = null;
            try
            {
                User user = GetUser(message.UserId);
                if (user == null)
                {
                    return;
                }
                user.LastSubmittedOtp = message.Otp;
                UpdateUser(user);

                ValidateResetPasswordOtpResponse response =
                    await _registrationClient.ValidateResetPasswordOtp(new ValidateResetPasswordOtpRequest(_deviceId, AppType, user.PersonId, message.Otp, message.Pin))
                        .ConfigureAwait(false);
                if (!response.IsValidOtp)
                {
                    errorMessage = response.UiErrorMessage ?? GeneralErrorMessage;
                }
                else
                {
                    user = GetUser(message.UserId);
                    user.IsBusyResettingPassword = false;
                    UpdateUser(user);
                    Messaging.Send(new ResetUserPinSuccessEvent());
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                errorMessage = GeneralErrorMessage;
            }

            if (!string.IsNullOrWhiteSpace(errorMessage))
            {
                Messaging.Send(new ResetUserPinFailureEvent(errorMessage));
            }

        }

        private void HandleCancelPasswordResetCommand(CancelPasswordResetCommand message)
        {
            CancelPasswordResetting();
        }

        /// <summary>
        /// Runs on the thread pool and returns at once; callers learn the result only from the
        /// success or failure events. Any current user is logged out first without an event, so
        /// only the user logging in keeps IsLoggedIntoOxygen set.
        /// </summary>
        private void AutoLoginUser(Guid userId, string username, string password)
        {
            Task.Run(async () =>
                {
                    try
                    {
                        LogCurrentUserOut(false);
                        
                        IAuthenticationService accountStoreService =
                            Container.Current.Resolve<IAuthenticationService>();
                        ILoginResponse success =
                            await accountStoreService.Login(username, password).ConfigureAwait(false);
                        if (success.LoggedInSuccessfully)
                        {
                            // The success event is sent even when the user can no longer be found
                            // in the store; only the flag and refresh steps are skipped.
                            User userToBeLoggedIn = GetUser(userId);
                            if (userToBeLoggedIn != null)
                            {
                                userToBeLoggedIn.IsLoggedIntoOxygen = true;
                                UpdateUser(userToBeLoggedIn);
                                // Stale yards are refreshed. The refresh ends with
                                // UpdateWorkflowSources as long as a logged-in user is found, so
                                // each branch rebuilds the workflow sources.
                                if (ShouldRefreshYards(userToBeLoggedIn))
                                {
                                    string message = AppType == MobileApplicationEnum.SyretiaRoadApp ? "Refreshing active destinations..." : "Refreshing active yards...";
                                    Messaging.Send(new LoginManagerShowFeedbackCommand(message));
                                    await RefreshStockyards().ConfigureAwait(false);
                                }
                                else
                                {
                                    UpdateWorkflowSources();
                                }
                              
                            }
                            Messaging.Send(new UserLoggedInSuccessEvent());
                        }
                        else
                        {
                            Messaging.Send(new UserLoggedInFailureEvent(success.FailedUiMessage));
                        }

                    }
                    catch (Exception e)
                    {
                        Logger.LogException(e);
                        Messaging.Send(new UserLoggedInFailureEvent("Failed to login"));
                    }
                })
                .ContinueWithSafely()
                .ConfigureAwait(false);
        }

        /// <summary>
        /// With no argument it checks the logged-in user. For example, yards last refreshed 25
        /// hours ago give 25 &gt; 24, which is true; exactly 24 hours gives false. The comparison
        /// is against UtcNow, and RefreshStockyardsTask stores UtcNow.
        /// </summary>
        public bool ShouldRefreshYards(User user = null)
        {
            if (user == null)
            {
                user = GetLoggedInUser();
            }
            if (user == null)
            {
                return false;
            }
            return DateTime.UtcNow.Subtract(user.DateStockyardsLastRefreshed).TotalHours > 24;
        }
        
        /// <summary>
        /// GetLoggedInUser returns null when Oxide reports no login, and then no stored flag is
        /// cleared, but the authentication service is still logged out. AutoLoginUser passes false
        /// so no logged-out event reaches listeners during a login.
        /// </summary>
        private void LogCurrentUserOut(bool fireEvent = true)
        {
            User user = GetLoggedInUser();
            if (user != null)
            {
                user.IsLoggedIntoOxygen = false;
                UpdateUser(user);
            }
        
            IAuthenticationService accountStoreService = Container.Current.Resolve<IAuthenticationService>();
            accountStoreService.LogOut();
            if (fireEvent)
            {
                Messaging.Send(new UserLoggedOutEvent());
            }
        }

        /// <summary>
        /// Deletes by the user's Id without sending UserUpdatedEvent.
        /// </summary>
        private void RemoveUser(User user)
        {
            _userStore.DeleteItem(user.Id);
        }

        /// <summary>
        /// Replaces the configuration's workflow sources with a list built from the tenant config.
        /// The uploader start and list refresh commands are sent only after that.
        /// </summary>
        private void UpdateWorkflowSources()
        {
            CarbonConfiguration carbonConfiguration = Container.Current.Resolve<CarbonConfiguration>();
            carbonConfiguration.WorkflowSources = (ApplicationInformation.Current.TenantConfig as SiliconTenantConfig).CreateWorkflowSources().ToList();
            Messaging.Send(new StartWorkflowDataUploaderCommand());
            Messaging.Send(new RefreshWorkflowListCommand());
        }
        

        /// <summary>
        /// Persisted changes to existing users go through here, so listeners get UserUpdatedEvent
        /// with the user's id. Adds and removals send nothing.
        /// </summary>
        private void UpdateUser(User user)
        {
            _userStore.UpdateItem(user);
            Messaging.Send(new UserUpdatedEvent(user.UserId));
        }

        private void AddUser(User user)
        {
            _userStore.AddItem(user);
        }
        

        public void ClearAllUsers()
        {
            _userStore.Clear();
        }
        
        /// <summary>
        /// Passes the name of the Registered state to the store's GetItems, which selects the items
        /// stored under it.
        /// </summary>
        public IEnumerable<User> GetAllRegisteredUsers()
        {
            return _userStore.GetItems(UserRegisteringState.Registered.ToString());
        }

        public bool HasLoggedInUser()
        {
            return GetLoggedInUser() != null;
        }

        /// <summary>
        /// Needs both an active Oxide session and a stored IsLoggedIntoOxygen flag; if several
        /// users are flagged, the first one in store order wins.
        /// </summary>
        public User GetLoggedInUser()
        {
            if (!Oxide.IsLoggedIn)
            {
                return null;
            }
            return _userStore.Items.FirstOrDefault(u => u.IsLoggedIntoOxygen);
        }

        public User GetUser(Guid userId)
        {
            return _userStore.Items.FirstOrDefault(u => u.Id == userId);
        }

        /// <summary>
        /// A user that is not yet registered is the one currently going through registration; the
        /// first one in store order is returned.
        /// </summary>
        public User GetRegisteringUser()
        {
            return _userStore.Items.FirstOrDefault(u => !u.IsRegistered);
        }

        public int GetRegisteredUserCount()
        {
            return GetAllRegisteredUsers().Count();
        }

        /// <summary>
        /// Each pair is the user's Id as text and their full name, in the order
        /// GetAllRegisteredUsers returns them.
        /// </summary>
        public List<KeyValuePair<string,string>> GetRegisteredUserKeyValuePairs()
        {
            var users = new List<KeyValuePair<string,string>>();
            IEnumerable<User> registeredUsers = GetAllRegisteredUsers();
            foreach (User registeredUser in registeredUsers)
            {
                users.Add(new KeyValuePair<string, string>(registeredUser.Id.ToString(),registeredUser.Fullname));
            }
            return users;
        }

        /// <summary>
        /// Only the argument is normalised; stored numbers are compared as they are, so a lookup
        /// matches only when the stored number is in the same form.
        /// </summary>
        public User GetUserByCellphoneNumber(string cellphone)
        {
            return _userStore.Items.FirstOrDefault(u => u.MobileNumber.Equals(PhoneNumberNormalizer.Normalize(cellphone)));
        }

        /// <summary>
        /// Removes the first unregistered user, if any. The command handler sends the success
        /// event, while HandleConfirmPersonExistanceCommand passes false to clear state silently.
        /// </summary>
        public void CancelRegisteringUser(bool fireEvent = true)
        {
            User user = GetRegisteringUser();
            if (user != null)
            {
                RemoveUser(user);
            }
            if (fireEvent)
            {
                Messaging.Send(new CancelRegisteringUserSuccessEvent());
            }
        }

        public User GetResettingPasswordUser()
        {
            return _userStore.Items.FirstOrDefault(u => u.IsBusyResettingPassword);
        }

        /// <summary>
        /// Clears the flag on the first resetting user and persists it; when asked to, it sends the
        /// same success event that cancelling registration sends.
        /// </summary>
        public void CancelPasswordResetting(bool fireEvent = true)
        {
            User user = GetResettingPasswordUser();
            if (user != null)
            {
                user.IsBusyResettingPassword = false;
                UpdateUser(user);
            }
            if (fireEvent)
            {
                Messaging.Send(new CancelRegisteringUserSuccessEvent());
            }
        }

        /// <summary>
        /// Shows notes only when the stored version differs from the running one and the tenant's
        /// notes include one not yet seen since that version. The view is pushed on the UI thread
        /// after this method returns. The seen version is saved only after the push completes, so
        /// if the push throws, the notes are offered again next time.
        /// </summary>
        public void ShowLoggedInUserReleaseNotes()
        {
            User user = GetLoggedInUser();
            if (user == null)
            {
                return;
            }
            Version currentVersion = ApplicationInformation.Current.ApplicationVersion;           
            Version lastSeenVersion = user.GetLastReleaseNotesSeenVersion();
            if (lastSeenVersion != currentVersion)
            {
                bool hasRelevant =
                    ApplicationInformation.Current.TenantConfig.ReleaseNotes
                        .HasUnseenReleaseNoteSinceLastVersionSeen(lastSeenVersion);
                if (hasRelevant)
                {

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                            var releaseNotesView = new ReleaseNotesView(lastSeenVersion);
                            await NavigationHelper.PushModalAsync(releaseNotesView);
                            user.SetLastReleaseNotesSeenVersion(ApplicationInformation.Current.ApplicationVersion);
                            UpdateUser(user);
                        }
                        catch (Exception e)
                        {
                            Logger.LogException(e);
                        }
                    });
                }
            }
        }
        
        /// <summary>
        /// The old selection is cleared before the new yard is looked up. If that yard is not in
        /// the user's list, the method returns after a warning; the in-memory user already has no
        /// selection, but UpdateUser is not called.
        /// </summary>
        public void SetSelectedStockyard(Guid userId, Guid selectedStockyardId)
        {
            User user = GetUser(userId);
            if (user == null)
            {
                Logger.LogWarning($"Attempting to set selected yard but user [{userId}] not found");
                return;
            }
            Stockyard selectedStockyard = user.GetSelectedStockyard();
            if (selectedStockyard != null)
            {
                selectedStockyard.IsSelected = false;
            }
            Stockyard userSelectedYard = user.Stockyards?.FirstOrDefault(s => s.NodeId == selectedStockyardId);
            if (userSelectedYard == null)
            {
                Logger.LogWarning($"Attempting to set selected yard but user [{userId}] does not have yard [{selectedStockyardId}]");
                return;
            }
            userSelectedYard.IsSelected = true;
            UpdateUser(user);
            Messaging.Send(new SelectedStockyardChangedEvent());
        }

        public bool IsBusyRefreshingStockyards => _isBusyRefreshingStockyards;

        /// <summary>
        /// Starts a new refresh only when none has run or the last one has completed; otherwise
        /// callers get the running task, so overlapping requests cause a single server call.
        /// </summary>
        public Task RefreshStockyards()
        {
            if (_refreshStockyardsTask?.IsCompleted ?? true)
            {
                _refreshStockyardsTask = RefreshStockyardsTask().ContinueWithSafely();
            }

            return _refreshStockyardsTask;
        }

        /// <summary>
        /// Returning early when no user is logged in skips the busy flag, both refresh events and
        /// UpdateWorkflowSources, because those steps come after the try block rather than in a
        /// finally.
        /// </summary>
        private async Task RefreshStockyardsTask()
        {
            List<LoggerAnnotation> annotations = new List<LoggerAnnotation>();
            try
            {
                User user = GetLoggedInUser();
                if (user == null)
                {
                    return;
                }

                _isBusyRefreshingStockyards = true;
                Messaging.Send(new StockyardRefreshStartedEvent());
                GetEnabledCarbonWorkflowsRequest request = new GetEnabledCarbonWorkflowsRequest(_deviceId, AppType, user.PersonId);
                // The request's correlation id goes into the log annotations, so warnings and
                // exceptions from this refresh can be matched to the request.
                annotations.Add(new LoggerAnnotation("correlation-id", request.CorrelationId.ToString() ));
                GetEnabledCarbonWorkflowsResponse response = await _generalMobileAppClient.GetEnabledCarbonWorkflowsRequest(request, Oxide.LoggedInAccessToken);
                
                // A response with an error and no yards keeps the stored yards and logs a warning.
                // An error that still comes with yards, or a null workflow list with no error,
                // replaces the stored yards; the null case stores an empty list and still updates
                // the refresh time.
                bool containsError = !string.IsNullOrWhiteSpace(response.UiErrorMessage);
                List<Stockyard> returnedYards = new List<Stockyard>();
                if (response.EnabledCarbonWorkflows != null)
                {
                    foreach (EnabledCarbonWorkflowDto enableWorkflow in response.EnabledCarbonWorkflows)
                    { 
                        returnedYards.Add(enableWorkflow.ConvertFromPotassiumDto());
                    }
                    
                    // The previous selection is carried over by NodeId to the matching new yard;
                    // if that yard is no longer returned, no yard is selected.
                    Stockyard currentlySelected = user.GetSelectedStockyard();
                    if (currentlySelected != null)
                    {
                        Stockyard returnedYardPreviouslySelected = returnedYards.FirstOrDefault(y => y.NodeId == currentlySelected.NodeId);
                        if (returnedYardPreviouslySelected != null)
                        {
                            returnedYardPreviouslySelected.IsSelected = true;
                        }
                    } 
                }
                if (containsError && returnedYards.Count == 0)
                {
                    Logger.LogWarning($"Refreshing stockyards resulted in an error {response.UiErrorMessage}", annotations);
                    
                }

                else
                {
                    user.Stockyards = returnedYards;
                    user.DateStockyardsLastRefreshed = DateTime.UtcNow;
                    UpdateUser(user);
                }
              
            }
            catch (Exception ex)
            {
                Logger.LogException("Failed to refresh stockyards linked to user", ex, annotations);
            }

            // Runs after a normal finish or a caught exception, so listeners always get the
            // completed event once a logged-in user was found, and the workflow sources are
            // rebuilt from the tenant config.
            _isBusyRefreshingStockyards = false;
            Messaging.Send(new StockyardRefreshCompletedEvent());
            UpdateWorkflowSources();
        }
    }
}
