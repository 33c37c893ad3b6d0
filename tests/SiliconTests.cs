/*
 * Runs the Silicon app's login, registration, stockyard and workflow flows end to end in xUnit
 * tests. The constructor resets process-wide state, including Xamarin.Forms, MessagingCenter, the
 * containers and the console. It then registers platform services bound to a temp folder and
 * points the app at FakePotassium and FakeHelium through their Url values. Each test calls
 * StartApplication, directly or through SignInWithYards, before acting through view models, sent
 * messages or tapped buttons. The app's messages are recorded as short strings in _events, so
 * tests can assert the order of steps. Every wait goes through Until, which polls and, on timeout,
 * fails with the events and the captured log.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Linq;
using CalveTor.Nitrogen.Carbonite.Portable;
using CalveTor.Nitrogen.Carbonite.Portable.Contracts;
using CalveTor.Nitrogen.Carbonite.Portable.Dtos;
using CalveTor.Nitrogen.Carbonite.Portable.Services;
using CalveTor.Nitrogen.Carbonite.Portable.ViewModels;
using CalveTor.Nitrogen.Carbonite.Portable.Views;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Converters;
using CalveTor.Nitrogen.Common.Data;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Data.Oxide;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Nitrogen.Common.Location.Contracts;
using CalveTor.Nitrogen.Common.Services;
using CalveTor.Nitrogen.Oxide;
using CalveTor.Nitrogen.Sqlite.Common;
using CalveTor.Potassium.Data;
using CalveTor.Potassium.Data.Registration;
using CalveTor.Silicon.Common;
using CalveTor.Silicon.Common.Common;
using CalveTor.Silicon.Common.Contracts;
using CalveTor.Silicon.Common.Contracts.Dtos;
using CalveTor.Silicon.Common.Contracts.Messages.Command;
using CalveTor.Silicon.Common.Contracts.Messages.Event;
using CalveTor.Silicon.Common.Services;
using CalveTor.Silicon.Common.TaskListeners;
using CalveTor.Silicon.ViewModels;
using CalveTor.Silicon.ViewModels.Login;
using CalveTor.Silicon.Views;
using CalveTor.Silicon.Views.Login;
using GalaSoft.MvvmLight.Ioc;
using Syretia.Silicon.Fleet;
using Syretia.Silicon.Fleet.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The Silicon app (tenant Syretia Fleet) started as its head and App start it, against a local
    /// Potassium: a person registers by OTP through the login pages, and the home list follows the yard chosen.
    /// </summary>
    [Collection("Nitrogen")]
    public sealed class SiliconTests : IDisposable
    {
        /// <summary>
        /// Cellphone numbers that key the fake server's persons. The constructor makes three of
        /// them known, and only PersonWithLogin gets a username and PIN. Stranger is never made
        /// known, so an OTP request for it is refused.
        /// </summary>
        private const string NewPerson = "082 555 0101", PersonWithLogin = "+27 82 555 0202", Stranger = "082 555 0999", OtherNewPerson = "082 555 0303";
        /// <summary>
        /// Two fixed package ids, so a test can tell which stored workflow model belongs to which
        /// yard.
        /// </summary>
        private static readonly Guid NorthPackage = new Guid("a1000000-0000-4000-8000-00000000000a"), SouthPackage = new Guid("b2000000-0000-4000-8000-00000000000b");
        /// <summary>
        /// Each test gets its own folder for files and databases, because xUnit builds a new
        /// instance per test. Dispose deletes the folder.
        /// </summary>
        private readonly string _folder = Directory.CreateTempSubdirectory("silicon-tests").FullName;
        private readonly FakePotassium _potassium = new FakePotassium();
        private readonly FakeHelium _helium = new FakeHelium();
        /// <summary>
        /// Filled by message handlers while the test polls it. Tests compare its strings in order.
        /// </summary>
        private readonly ConcurrentQueue<string> _events = new ConcurrentQueue<string>();
        /// <summary>
        /// Receives the console output, which Until appends to its timeout message and one workflow
        /// assertion prints.
        /// </summary>
        private readonly StringWriter _log = new StringWriter();
        /// <summary>
        /// Kept so Dispose can restore the console writer the runner had.
        /// </summary>
        private readonly TextWriter _console = Console.Out;
        private readonly DiskFileService _files;
        /// <summary>
        /// Set by StartApplication, so every test calls that (directly or via SignInWithYards)
        /// before using it.
        /// </summary>
        private IUserManagementService _users;

        /// <summary>
        /// The order matters. MessagingCenter and SimpleIoc are cleared before anything is
        /// registered or subscribed, or the clears would wipe this test's own Record subscriptions
        /// and services.
        /// </summary>
        public SiliconTests()
        {
            Console.SetOut(TextWriter.Synchronized(_log)); // the framework's Logger writes here
            _files = new DiskFileService(_folder);
            Forms.Init(null, null);
            ClearMessagingCenter();
            SimpleIoc.Default.Reset();
            // A factory returning the one DiskFileService, so every resolve shares the temp folder
            // that StoreDownloadedWorkflow writes the models into.
            Container.Current.Register<IFileService>(() => _files);
            Container.Current.Register<IDatabaseService, DatabaseService>();
            Container.Current.Register<IHardwareService, FixedHardwareService>();
            Container.Current.Register<IResourceService, ResourceService>();
            Container.Current.Register<IStylingResourceService, SyretiaStylingResourceService>();
            // Platform services go through DependencyService, the others through
            // Container.Current. The database service is one instance rooted in the temp folder.
            DependencyService.RegisterSingleton<IDatabasePlatformService>(new TempDatabasePlatformService(_folder));
            DependencyService.Register<IApplicationPlatformService, FixedVersionPlatformService>();
            DependencyService.RegisterSingleton<IConnectivityPlatformService>(new OfflineConnectivityPlatformService());
            // Sign-in asks the fake server's IssueToken for a token. The registration test calls
            // the same method to prove a username and PIN pair works.
            DependencyService.RegisterSingleton<IAuthenticationPlatformService>(new OxygenAccountStore(_potassium.IssueToken));
            // Points the app at the fakes. Dispose sets the Potassium URL back to null.
            CalveTorInfrastructure.PotassiumUrlConfigurable = _potassium.Url;
            CalveTorInfrastructure.HeliumHostUrlConfigurable = _helium.Url;
            // Three persons the server knows. The one given a username and PIN already has a
            // login, which shortens registration (see Register).
            _potassium.Knows(NewPerson, "Thandi", "Mokoena");
            _potassium.Knows(PersonWithLogin, "Pieter", "Botha", "pbotha", "4321");
            _potassium.Knows(OtherNewPerson, "Lerato", "Dlamini");
            // Each message type is mapped to one string. Register, SignInWithYards and the tests
            // wait for or count 'verified', 'registered', 'logged in' and 'yard changed'.
            Record<ConfirmPersonExistanceSuccessEvent>(_ => "OTP sent");
            Record<ConfirmPersonExistanceFailureEvent>(e => "OTP refused: " + e.ErrorMessage);
            Record<ValidateOTPFailureEvent>(e => "OTP rejected: " + e.ErrorMessage);
            Record<UserVerifiedEvent>(_ => "verified");
            Record<RegisterUserSuccessEvent>(_ => "registered");
            Record<RegisterUserFailureEvent>(e => "not registered: " + e.ErrorMessage);
            Record<UserLoggedInSuccessEvent>(_ => "logged in");
            Record<UserLoggedInFailureEvent>(e => "not logged in: " + e.Reason);
            Record<SelectedStockyardChangedEvent>(_ => "yard changed");
        }

        /// <summary>
        /// Undoes the constructor's process-wide changes so the next test in the Nitrogen
        /// collection starts without this test's subscribers, registrations or console capture.
        /// </summary>
        public void Dispose()
        {
            Console.SetOut(_console);
            Application.Current = null; // the next test's app has no pages of this one on its screen
            ClearMessagingCenter();
            SimpleIoc.Default.Reset();
            CalveTorInfrastructure.PotassiumUrlConfigurable = null;
            _potassium.Dispose();
            _helium.Dispose();
            // Deleting can fail while a file such as the database is still held open. That
            // IOException is swallowed, so cleanup never fails a test.
            try { Directory.Delete(_folder, true); } catch (IOException) { }
        }

        /// <summary>The head's start-up (012 MainActivity), then App's services (045 App.xaml.cs InitServices).</summary>
        private void StartApplication(bool withCarbonite = false)
        {
            // Helium settings are set before the composition roots initialise, then the
            // registrations follow, in the order the app starts up.
            CompositionRoot.UpdateHeliumSettings(SiliconSettings.DefaultSettings());
            CompositionRoot.Init();
            TenantCompositionRoot.Init();
            Container.Current.Register<CarbonConfiguration>();
            Container.Current.Register(() => ((SiliconTenantConfig)ApplicationInformation.Current.TenantConfig).CreateWorkflowDataSasTokenConfiguration());
            Container.Current.RegisterOnce<ILocationTaskListener, LocationTaskListener>();
            Container.Current.RegisterOnce<ICarboniteTaskListener, CarboniteTaskListener>();
            Container.Current.Register<IConnectivityService, ConnectivityService>();
            Container.Current.Register<ICarbonModelService, CarbonModelService>();
            Container.Current.Register<IUserManagementService, UserManagementService>();
            // The service is resolved once and kept in _users with the app type set. The
            // registration test checks that every request the server received carries this app
            // type.
            _users = Container.Current.Resolve<IUserManagementService>();
            _users.AppType = MobileApplicationEnum.SyretiaFleetApp;
            // Only SignInWithYards passes true. Tests that exercise login alone start without
            // Carbonite.
            if (withCarbonite)
                Carbonite.Init();
            // Oxide is initialised last, with a default OAuth2Settings.
            Oxide.Init(new OAuth2Settings());
        }

        /// <summary>
        /// Both cases pass PIN 2580 to Register. A new person goes from 'verified' to the PIN page
        /// and signs in with 2580. The person with a login gets 'registered' straight after the
        /// accepted OTP and keeps the PIN 4321 the server already held, which is why loginPin
        /// differs.
        /// </summary>
        [Theory]
        [InlineData(NewPerson, "2580", "OTP sent|OTP rejected: " + FakePotassium.WrongOtp + "|verified|registered")]
        [InlineData(PersonWithLogin, "4321", "OTP sent|OTP rejected: " + FakePotassium.WrongOtp + "|registered")]
        public async Task Registration_OtpValidated_ThenLoginCreatedWithPinOrExistingLoginTaken(string cellphone, string loginPin, string steps)
        {
            StartApplication();

            var user = await Register(cellphone, "2580");

            // The events must match exactly and in order, so an extra recorded message, such as a
            // second 'OTP sent', fails the test.
            Assert.Equal(steps.Split('|'), _events);
            var person = _potassium.PersonWith(cellphone);
            // The local user takes its person id, username and names from the server's record, and
            // ends in the Registered state.
            Assert.Equal((UserRegisteringState.Registered, person.PersonId, person.Username, person.Firstname, person.Surname),
                (user.RegisteringState, user.PersonId, user.Username, user.Firstname, user.Surname));
            Assert.Contains(_users.GetAllRegisteredUsers(), u => u.UserId == user.UserId);
            // Once registration completes, no user is left mid-registration.
            Assert.Null(_users.GetRegisteringUser());
            Assert.NotNull(_potassium.IssueToken(user.Username, loginPin)); // the login signs in with this PIN
            // Every request the fake received, not just the last, must carry the app type and the
            // device id 'test-device'.
            Assert.All(_potassium.Received, r => Assert.Equal((MobileApplicationEnum.SyretiaFleetApp, "test-device"), (r.MobileApplicationEnum, r.DeviceId)));
        }

        /// <summary>
        /// The unknown number is refused. The server's message must reach the view model unchanged,
        /// with OtpRequested left false.
        /// </summary>
        [Fact]
        public async Task OtpRequestRefusedByServer_FailsWithServersMessage()
        {
            StartApplication();

            var verification = await RequestOtp(Stranger);

            Assert.Equal(new[] { "OTP refused: " + FakePotassium.UnknownNumber }, _events);
            Assert.Equal((FakePotassium.UnknownNumber, false), (verification.ErrorMessage, verification.OtpRequested));
            // A missing user gives null, which '?? false' counts as not registered.
            Assert.False(_users.GetUserByCellphoneNumber(Stranger)?.IsRegistered ?? false);
        }

        /// <summary>
        /// Two yards are each linked to one package holding one workflow. The South Yard is chosen
        /// first, so the list must follow the choice rather than the order of the yards.
        /// </summary>
        [Fact]
        public async Task ChosenStockyard_HomeListHoldsOnlyTheWorkflowsOfItsPackages()
        {
            await SignInWithYards(("North Yard", NorthPackage, "Intake"), ("South Yard", SouthPackage, "Dispatch"));

            // Built once before any yard is chosen. The same instance must then reflect each later
            // selection.
            var home = new MainHomeViewModel();
            Assert.Empty(home.Workflows); // no yard chosen yet
            var user = _users.GetLoggedInUser();
            Assert.Equal(new[] { "North Yard", "South Yard" }, user.Stockyards.Select(s => s.DisplayName));
            foreach (var (yard, workflow) in new[] { ("South Yard", "Dispatch"), ("North Yard", "Intake") })
            {
                _users.SetSelectedStockyard(user.UserId, user.Stockyards.Single(s => s.DisplayName == yard).NodeId);
                Assert.Equal(yard, _users.GetLoggedInUser().GetSelectedStockyard().DisplayName);
                Assert.Equal(new[] { workflow }, home.Workflows.OfType<StartableWorkflowViewModel>().Select(w => w.WorkflowName));
            }
            // Two selections give two messages in all, so signing in itself publishes no yard
            // change.
            Assert.Equal(2, _events.Count(e => e == "yard changed"));
        }

        /// <summary>
        /// Runs a stored model through the real pages. The home list's start command pushes the
        /// workflow page modally, a name is typed into the Capture step, and Yes, Next and Submit
        /// walk it to the end, after which the item must wait for upload.
        /// </summary>
        [Fact]
        public async Task WorkflowStartedFromTheHomeList_AsTheDownloaderStoredIt_RunsToTheEndAndWaitsForUpload()
        {
            var user = await SignInWithYards(("North Yard", NorthPackage, "Intake"));
            // The home view is the main page before the yard is chosen, so its list fills from the
            // selection.
            var home = Show(() => new MainHomeView());
            _users.SetSelectedStockyard(user.UserId, user.Stockyards.Single().NodeId);

            ((MainHomeViewModel)home.BindingContext).Workflows.OfType<StartableWorkflowViewModel>().Single().StartWorkflowCommand.Execute(null);
            // Polled because the workflow page may not be on the modal stack yet when Execute
            // returns.
            var view = await Until(() => home.Navigation.ModalStack.OfType<WorkflowView>().SingleOrDefault(), "the workflow page is pushed");
            (await Until(() => CarboniteTests.Descendants(view).OfType<Entry>().SingleOrDefault(), "the Capture step shows")).Text = "Alice";
            // Tap waits for each button to be visible and enabled, so these taps follow the steps
            // as the workflow shows them.
            await Tap(view, "Yes");
            await Tap(view, "Next");
            await Tap(view, "Submit");
            // An empty modal stack marks the workflow's end.
            await Until(() => home.Navigation.ModalStack.Count == 0, "the workflow page closes");

            // The next upload item must be this run, from the north package and under the name
            // StoreDownloadedWorkflow gave it.
            var item = Container.Current.Resolve<ICarbonWorkflowManagementService>().GetNextCarbonWorkflowItemForUpload();
            // The log is added to the failure message, because a null item alone gives no clue
            // why.
            Assert.True(item != null, "no workflow waits for upload\n" + _log);
            Assert.Equal((NorthPackage, "Intake"), (item.ModelPackageId, item.WorkflowInitiationName));
            Assert.Contains(item.WorkflowItemState, new[] { CarbonWorkflowItemState.PendingUpload, CarbonWorkflowItemState.UploadFailed }); // offline, the uploader may have tried already
            // The item's single upload file is XML, and the typed name must sit under
            // CapturedData/Person/FullName.
            Assert.Equal("Alice", XDocument.Load(item.UploadItems.Single().Path).Root.Element("CapturedData").Element("Person").Element("FullName").Value);
        }

        /// <summary>
        /// Drives the real login page twice in one run. On each pass the number field must be empty
        /// and the OTP field hidden, and after verification both PIN fields must be empty, so
        /// nothing from the first person carries into the second.
        /// </summary>
        [Fact]
        public async Task TwoPeopleRegisterInOneRun_EachStartsFromAnEmptyForm()
        {
            StartApplication();
            var page = Show(() => new LoginManagerView());

            foreach (var cellphone in new[] { NewPerson, OtherNewPerson })
            {
                Messaging.Send(new LoginManagerChangeViewToNewUserCommand()); // "New User"
                var verification = await Until(() => Shown<UserVerificationView>(page), "the verification form");
                // Tree order puts the number entry first and the OTP entry second. The OTP entry's
                // parent view is what stays hidden until an OTP is requested.
                var entries = CarboniteTests.Descendants(verification).OfType<Entry>().ToList(); // the number, the OTP
                Assert.Equal((true, false), (string.IsNullOrEmpty(entries[0].Text), ((View)entries[1].Parent).IsVisible));
                entries[0].Text = cellphone;
                await Tap(verification, "Request OTP");
                await Until(() => ((View)entries[1].Parent).IsVisible, "the OTP field");
                // The OTP is the one the fake server texted to this number.
                entries[1].Text = _potassium.SmsTo(cellphone);
                await Tap(verification, "Submit");
                var registration = await Until(() => Shown<UserRegistrationView>(page), "the PIN form");
                var pins = CarboniteTests.Descendants(registration).OfType<Entry>().ToList();
                // Checked on both passes, so the second person's PIN page holds nothing of the
                // first's.
                Assert.All(pins, pin => Assert.True(string.IsNullOrEmpty(pin.Text)));
                pins[0].Text = pins[1].Text = "2580";
                await Tap(registration, "Submit");
                // After the PIN is set, the page moves to the sign-in step, which ends this pass.
                await Until(() => Shown<UserLoginView>(page), "the sign-in form");
            }

            // '?.IsRegistered' yields a bool?, and Assert.True fails on null as well as on false.
            Assert.All(new[] { NewPerson, OtherNewPerson }, cellphone => Assert.True(_users.GetUserByCellphoneNumber(cellphone)?.IsRegistered));
        }

        /// <summary>
        /// Signs in and out on the master page without a real sign-in. Logging out must push a
        /// second login page, and a later view change must switch only that page, not the first.
        /// </summary>
        [Fact]
        public async Task SignedInThenOut_OnlyTheNewLoginPageAnswers()
        {
            StartApplication();
            // Show does not register MenuViewModel, and MasterView is built with it, so it is
            // added here.
            Container.Current.RegisterOnce<MenuViewModel>();
            var master = Show(() => new MasterView());
            Messaging.Send(new PromptUserLoginCommand());
            var first = await Until(() => master.Navigation.ModalStack.OfType<LoginManagerView>().SingleOrDefault(), "the login page");

            // Sending the success event and then the logout command is enough for the master page
            // to replace its login page.
            Messaging.Send(new UserLoggedInSuccessEvent());
            Messaging.Send(new LogoutUserCommand());
            // 'p != first' skips the old page in case it is still on the stack.
            var second = await Until(() => master.Navigation.ModalStack.OfType<LoginManagerView>().SingleOrDefault(p => p != first), "a new login page");
            Messaging.Send(new LoginManagerChangeViewToResetPasswordCommand()); // "Forgot Pin"

            Assert.NotNull(Shown<UserResetPasswordView>(second));
            Assert.Null(Shown<UserResetPasswordView>(first));
        }

        /// <summary>
        /// Walks the reset form to its end by sending the messages its steps react to, then opens
        /// it again. The same view model instance must come back cleared.
        /// </summary>
        [Fact]
        public async Task ForgotPinAgain_TheResetStartsFromAnEmptyForm()
        {
            StartApplication();
            await Register(NewPerson, "2580");
            var page = Show(() => new LoginManagerView());
            Messaging.Send(new LoginManagerChangeViewToResetPasswordCommand()); // "Forgot Pin"
            // The view model is kept, so the second opening is checked on this same instance.
            var form = (UserResetPasswordViewModel)(await Until(() => Shown<UserResetPasswordView>(page), "the reset form")).BindingContext;
            form.SelectedItem = _users.GetUserByCellphoneNumber(NewPerson);
            Messaging.Send(new RequestPinResetOtpSuccessEvent()); // the OTP is texted
            (form.Otp, form.Pin, form.ConfirmationPin) = ("12345", "1357", "1357");
            Messaging.Send(new ResetUserPinSuccessEvent()); // the PIN is reset, back to sign-in
            await Until(() => Shown<UserLoginView>(page), "the sign-in form");

            Messaging.Send(new LoginManagerChangeViewToResetPasswordCommand());

            await Until(() => Shown<UserResetPasswordView>(page), "the reset form again");
            // OtpRequested must be false and the selected user, OTP and both PINs null.
            Assert.Equal((false, null, null, null, null), (form.OtpRequested, form.SelectedItem, form.Otp, form.Pin, form.ConfirmationPin));
        }

        /// <summary>
        /// DisplayAlert reaches MessagingCenter under Page.AlertSignalName. The handler records the
        /// title and the two buttons, and SetResult(true) answers with the accept button.
        /// </summary>
        [Fact]
        public async Task ClearAllUsers_Confirmed_RemovesEveryUserAndShowsRegistration()
        {
            StartApplication();
            await Register(NewPerson, "2580");
            var page = Show(() => new LoginManagerView());
            var alerts = new ConcurrentQueue<string>();
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (_, alert) =>
            {
                alerts.Enqueue($"{alert.Title}: {alert.Accept}/{alert.Cancel}");
                alert.SetResult(true);
            });

            // Executed on the container's UserLoginViewModel, and the confirmation alert appears
            // before anything is removed.
            Container.Current.Resolve<UserLoginViewModel>().ClearAllUsersCommand.Execute(null);

            // With no users left, the login page shows the verification step that starts
            // registration.
            await Until(() => Shown<UserVerificationView>(page), "the registration form");
            // Exactly one alert, in the form 'Title: Accept/Cancel'.
            Assert.Equal(new[] { "Remove All Users: Remove All/Cancel" }, alerts);
            Assert.Empty(_users.GetAllRegisteredUsers());
        }

        /// <summary>
        /// The button and its spinner share a Grid. While a refresh runs, the button is disabled or
        /// the spinner shows.
        /// </summary>
        [Fact]
        public async Task RefreshWorkflows_WhenTheRefreshEnds_TheButtonIsEnabledAgain()
        {
            await SignInWithYards(("North Yard", NorthPackage, "Intake"));
            var page = Show(() => new ApplicationInformationView());
            var button = CarboniteTests.Descendants(page).OfType<Button>().Single(b => b.Text == "Refresh Workflows");
            var spinner = (ActivityIndicator)((Grid)button.Parent).Children.Single(c => c is ActivityIndicator);

            await Tap(page, "Refresh Workflows");

            // Checked right after the tap. 'Enabled and spinner hidden' would mean the refresh
            // never started.
            Assert.False(button.IsEnabled && !spinner.IsVisible, "the refresh did not start");
            await Until(() => button.IsEnabled && !spinner.IsVisible, "the refresh ends");
        }

        /// <summary>
        /// After logout, a new status bar stands for the app restarted with nobody signed in. Its
        /// Change button starts disabled and must become enabled once the same user signs in again.
        /// </summary>
        [Fact]
        public async Task SignedInAgainOnAnAppStartedSignedOut_TheYardCanBeChanged()
        {
            var user = await SignInWithYards(("North Yard", NorthPackage, "Intake"));
            Messaging.Send(new LogoutUserCommand());
            var page = Show(() => new ContentPage { Content = new StatusBarView() }); // the app started again, nobody signed in
            var change = CarboniteTests.Descendants(page).OfType<Button>().Single(b => b.Text == "Change");
            Assert.False(change.IsEnabled);

            new UserLoginViewModel { SelectedItem = user, Pin = "4321" }.SignInCommand.Execute(null); // the yards are a day fresh: no refresh
            // Two 'logged in' events in all: the one from SignInWithYards and this one.
            await Until(() => _events.Count(e => e == "logged in") == 2, "the user is logged in again");

            await Until(() => change.IsEnabled, "Change is enabled");
        }

        /// <summary>The verification page, wired as UserVerificationView wires it: the number typed, an OTP requested.</summary>
        private async Task<UserVerificationViewModel> RequestOtp(string cellphone)
        {
            // The handlers are subscribed as UserVerificationView subscribes them. Without them
            // the view model never learns the server's answer and the wait below times out. The
            // test is the subscriber, so Dispose's clear removes them.
            var verification = new UserVerificationViewModel();
            Messaging.Subscribe<ConfirmPersonExistanceSuccessEvent>(this, verification.HandleConfirmPersonExistanceSuccessEvent);
            Messaging.Subscribe<ConfirmPersonExistanceFailureEvent>(this, verification.HandlerConfirmPersonExistanceFailureEvent);
            Messaging.Subscribe<ValidateOTPFailureEvent>(this, verification.HandlerValidateOTPFailureEvent);
            verification.Refresh();
            verification.Cellphone = cellphone;
            verification.RequestOtpCommand.Execute(null);
            // Either answer ends the wait: OtpRequested on success, ErrorMessage on refusal. The
            // caller tells the two apart.
            await Until(() => verification.OtpRequested || verification.ErrorMessage != null, "the OTP request is answered");
            return verification;
        }

        /// <summary>A wrong OTP, then the texted one; then the PIN page if the person has no login yet.</summary>
        private async Task<User> Register(string cellphone, string pin)
        {
            var verification = await RequestOtp(cellphone);
            // This fixed OTP must be rejected with the fake's WrongOtp message, which is why every
            // registration shows 'OTP rejected'.
            verification.Otp = "00000";
            verification.SubmitCommand.Execute(null);
            await Until(() => verification.ErrorMessage != null, "the wrong OTP is rejected");
            Assert.Equal(FakePotassium.WrongOtp, verification.ErrorMessage);
            verification.Otp = _potassium.SmsTo(cellphone);
            verification.SubmitCommand.Execute(null);
            // A new person is answered with 'verified', and a person with a login goes straight to
            // 'registered', so either ends the wait.
            await Until(() => _events.Contains("verified") || _events.Contains("registered"), "the OTP is accepted");
            // Only a person without a login reaches the PIN page. SignInWithYards passes a null
            // pin because its person never gets here.
            if (!_events.Contains("registered"))
            {
                new UserRegistrationViewModel { Pin = pin, ConfirmationPin = pin }.SubmitCommand.Execute(null);
                await Until(() => _events.Contains("registered"), "the login is created");
            }
            // Looked up again after the flow, so the returned user shows what the services stored.
            return _users.GetUserByCellphoneNumber(cellphone);
        }

        /// <summary>
        /// Pieter, with a yard for each package, signs in; the packages are kept as the downloader
        /// keeps them, and the yards' workflows are loaded.
        /// </summary>
        private async Task<User> SignInWithYards(params (string Yard, Guid Package, string Workflow)[] yards)
        {
            // Each yard gets a fresh node id and is linked to one package. That package's model is
            // stored before start-up, so it is on disk when Carbonite starts.
            foreach (var (yard, package, workflow) in yards)
            {
                _potassium.PersonWith(PersonWithLogin).Yards.Add(new EnabledCarbonWorkflowDto { NodeId = Guid.NewGuid(), DisplayName = yard, LinkedCarbonWorkflows = new() { package } });
                StoreDownloadedWorkflow(package, workflow);
            }
            _ = new Application(); // the head loads the app, whose constructor starts the services
            StartApplication(withCarbonite: true);
            // 4321 is the PIN the fake server holds for this person.
            var login = new UserLoginViewModel { SelectedItem = await Register(PersonWithLogin, null), Pin = "4321" };
            login.SignInCommand.Execute(null); // signs in, fetches the person's yards, then their workflows
            await Until(() => _events.Contains("logged in"), "the user is logged in");
            var models = Container.Current.Resolve<ICarbonModelService>();
            // Waits for one workflow per yard and for the refresh to finish, so tests start from a
            // settled model list.
            await Until(() => models.AllWorkflows.Count == yards.Length && !models.IsBusyRefreshing, "the yards' workflows are loaded");
            return _users.GetLoggedInUser();
        }

        /// <summary>
        /// A page of the app as App shows it: App's resources (the styling dictionary, App.xaml's
        /// converter, the texts) and view models are there when it is made, then it is the main page.
        /// </summary>
        private static T Show<T>(Func<T> page) where T : Page
        {
            // Reuses the current Application when there is one, so several pages shown in a test
            // share one set of resources.
            var app = Application.Current ?? new Application();
            foreach (var resource in Container.Current.Resolve<IStylingResourceService>().GetResourceDictionary())
                app.Resources[resource.Key] = resource.Value;
            // Set after the styling dictionary, so these two keys win if the dictionary holds them
            // too.
            app.Resources["boolToInvalidEntryStyleConverter"] = new BooleanToObjectConverter<Style>();
            app.Resources["LocalizedStrings"] = Container.Current.Resolve<IResourceService>();
            Container.Current.RegisterOnce<UserLoginViewModel>();
            Container.Current.RegisterOnce<UserVerificationViewModel>();
            Container.Current.RegisterOnce<UserRegistrationViewModel>();
            Container.Current.RegisterOnce<UserResetPasswordViewModel>();
            Container.Current.RegisterOnce<ApplicationInformationViewModel>();
            Container.Current.RegisterOnce<StatusBarViewModel>();
            // The page is built only after its resources and view models are in place, because
            // building it looks them up.
            var shown = page();
            app.MainPage = shown;
            (shown as IPageActions)?.OnNavigatingTo();
            return shown;
        }

        /// <summary>The login step that the login page shows now.</summary>
        private static T Shown<T>(Page page) where T : View => CarboniteTests.Descendants(page).OfType<T>().SingleOrDefault();

        /// <summary>Taps the button with the text once the page shows it enabled.</summary>
        private async Task Tap(Element page, string text)
        {
            // The probe assigns button as a side effect, so the button clicked is the one the last
            // successful probe found.
            Button button = null;
            await Until(() => (button = CarboniteTests.Descendants(page).OfType<Button>().FirstOrDefault(b => b.Text == text && b.IsVisible && b.IsEnabled)) != null, $"a '{text}' button");
            ((IButtonController)button).SendClicked();
        }

        /// <summary>Data/SimpleWorkflow.xml as a package's model kept by the downloader, the version Helium recommends.</summary>
        private void StoreDownloadedWorkflow(Guid packageId, string workflowName)
        {
            // The model file is read from the test output folder.
            var model = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Data", "SimpleWorkflow.xml"));
            // The packageId attribute ties this model to the yard's linked package.
            model.Root.SetAttributeValue("packageId", packageId);
            // Single throws unless the file holds exactly one workflow named Simple, which is
            // renamed so each package's workflow can be told apart.
            model.Descendants("workflow").Single(w => (string)w.Attribute("name") == "Simple").SetAttributeValue("name", workflowName);
            model.Root.Add(XElement.Parse(CarboniteTests.Presentation));
            // Named from the package id and version, e.g. '<id>-1.0.0.workflow', in application
            // data. Helium is told to serve the matching 1.0.0.
            _files.WriteAllText($"{packageId}-1.0.0.workflow", model.ToString(), StorageLocation.ApplicationData);
            _helium.ServeVersion(packageId.ToString(), "1.0.0", "1.0.0");
        }

        /// <summary>
        /// The test is the subscriber. Each message of type T is turned into its string and queued
        /// in _events.
        /// </summary>
        private void Record<T>(Func<T, string> text) where T : class => Messaging.Subscribe<T>(this, e => _events.Enqueue(text(e)));

        /// <summary>MessagingCenter is process-wide: drops what earlier tests' services subscribed.</summary>
        private static void ClearMessagingCenter() =>
            typeof(MessagingCenter).GetMethod("ClearSubscribers", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);

        /// <summary>
        /// Polls until the probe returns non-null, then returns that value. An
        /// InvalidOperationException, such as Single meeting two views while a page swaps, counts
        /// as 'not yet'.
        /// </summary>
        private async Task<T> Until<T>(Func<T> probe, string what) where T : class
        {
            T value = null;
            await Until(() =>
            {
                try { value = probe(); }
                catch (InvalidOperationException) { } // the page was changing under the look-up
                return value != null;
            }, what);
            return value;
        }

        /// <summary>
        /// Probes every 25 ms for up to 15 seconds, about 600 tries, then probes once more so a
        /// result that arrives during the last delay still counts. On failure it throws with the
        /// events and the log.
        /// </summary>
        private async Task Until(Func<bool> probe, string what)
        {
            for (var waited = 0; waited < 15000 && !probe(); waited += 25)
                await Task.Delay(25);
            if (!probe())
                throw new TimeoutException($"Timed out waiting until {what}. Events: {string.Join(" | ", _events)}\nLog:\n{_log}");
        }
    }
}
