/*
 * Tests the Cerium app's services and pages against a local fake server. The server is given a
 * JSON reply per path with Serve, and its Received list holds each request's path and
 * Authorization header. The constructor repeats the app's start-up: platform services, Helium
 * settings and CompositionRoot, Oxide, one shared CeriumClient, the user and request management
 * services, the gate's view models, and an Application carrying the styling resources. Tests store
 * a member with SetMember, record messages with Record and await them with Next, open the landing
 * gate with Gate, and poll pages with Until and Descendants. Dispose clears requests, stops the
 * server and resets process-wide state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using CalveTor.Nitrogen.Carbonite.Portable;
using CalveTor.Nitrogen.Carbonite.Portable.Contracts;
using CalveTor.Nitrogen.Carbonite.Portable.TransferClient;
using CalveTor.Nitrogen.Common.Services;
using CalveTor.Nitrogen.Carbonite.Portable.Dtos;
using CalveTor.Nitrogen.Carbonite.Portable.Messages;
using CalveTor.Nitrogen.Carbonite.Portable.ViewModels;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Data;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Data.Oxide;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Nitrogen.Common.Location;
using CalveTor.Nitrogen.Common.Location.Contracts;
using CalveTor.Nitrogen.Oxide;
using CalveTor.Nitrogen.Oxide.Contracts.Dtos;
using CalveTor.Nitrogen.Sqlite.Common;
using CalveTor.Potassium.Services;
using CalveTor.Potassium.Services.Contracts;
using GalaSoft.MvvmLight.Ioc;
using Syretia.Cerium;
using Syretia.Cerium.Common;
using Syretia.Cerium.Common.Messages.Requests;
using Syretia.Cerium.Contracts;
using Syretia.Cerium.Contracts.Dtos;
using Syretia.Cerium.Contracts.Messages.Commands;
using Syretia.Cerium.Contracts.Messages.Events;
using Syretia.Cerium.Services;
using Syretia.Cerium.Services.MessageHandlers;
using Syretia.Cerium.ViewModels;
using Syretia.Cerium.Views;
using Syretia.Cerium.Views.Main;
using Syretia.Cerium.Controls;
using Syretia.Cerium.Syretia.ViewModels;
using Syretia.Cerium.Syretia.Views;
using CalveTor.Nitrogen.Common.Contracts.Messages.Commands;
using CalveTor.Nitrogen.Common.Views;
using Plugin.Geolocator;
using Syretia.Samarium.Controls;
using Syretia.Samarium.ViewModels;
using Xamarin.Forms;
using AlertArguments = Xamarin.Forms.Internals.AlertArguments;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The Cerium services against a local Cerium (the Helium fake answers any path it is given),
    /// started as CeriumAppBase starts them, with a member who can sign in.
    /// </summary>
    [Collection("Nitrogen")]
    public sealed class CeriumTests : IDisposable
    {
        /// <summary>
        /// Folder for the file and database services, deleted in Dispose.
        /// </summary>
        private readonly string _folder = Directory.CreateTempSubdirectory("cerium-tests").FullName;
        /// <summary>
        /// A new server for each test instance; its Url is both the Helium host and the client's
        /// base address.
        /// </summary>
        private readonly FakeHelium _cerium = new FakeHelium();
        /// <summary>
        /// Messages caught by Record handlers. These may arrive on other threads, so every access
        /// locks the list.
        /// </summary>
        private readonly List<object> _messages = new List<object>();

        public CeriumTests()
        {
            Forms.Init(null, null);
            // Drops subscribers left by earlier tests before any service here subscribes.
            ClearMessagingCenter();
            SimpleIoc.Default.Reset();
            var files = new DiskFileService(_folder);
            Container.Current.Register<IFileService>(() => files);
            Container.Current.Register<IDatabaseService, DatabaseService>();
            Container.Current.Register<IHardwareService, TestHardware>();
            DependencyService.RegisterSingleton<IDatabasePlatformService>(new TempDatabasePlatformService(_folder));
            DependencyService.Register<IApplicationPlatformService, FixedVersionPlatformService>();
            // Any login succeeds and yields a token of the form token-{username}; the policy
            // document test expects exactly that header.
            DependencyService.RegisterSingleton<IAuthenticationPlatformService>(new SigningInAuthentication());
            // Set before the settings and CompositionRoot.Init below, so the services built there
            // address the fake server.
            CalveTorInfrastructure.HeliumHostUrlConfigurable = _cerium.Url;

            var defaults = CeriumSettings.DefaultSettings();
            CompositionRoot.UpdateHeliumSettings(defaults);
            CompositionRoot.Init();
            CompositionRoot.RegisterApplicationInformation(new TestCeriumTenant(), new CeriumApplicationState(), defaults);
            Oxide.Init(new OAuth2Settings());
            // Registered as a factory returning this one object, so every resolve shares it; the
            // token test relies on concurrent calls sharing the client.
            var client = new CeriumClient(_cerium.Url); // one client for the app's life, as CeriumAppBase keeps it
            Container.Current.Register<ICeriumClient>(() => client);
            Container.Current.Register<IStylingResourceService, CeriumStylingResource>();
            Container.Current.Register<IResourceService, TestResources>();
            Container.Current.RegisterOnce<IUserManagementService, UserManagementService>();
            Container.Current.RegisterOnce<IRequestManagementService, RequestManagementService>();
            Container.Current.Register<LandingViewModel>();
            Container.Current.Register<RegistrationViewModel>();
            Container.Current.Register<PolicyVerficationErrorViewModel>();
            // A fresh Application per test, carrying the Cerium styling resources. Tests that need
            // a main page set it on this object or replace it.
            Application.Current = new Application { Resources = new CeriumStylingResource().GetResourceDictionary() };
        }

        public void Dispose()
        {
            // Runs first, while the container can still resolve the request service, before the
            // server stops and the container is reset.
            Container.Current.Resolve<IRequestManagementService>().ClearAllRequests();
            _cerium.Dispose();
            ClearMessagingCenter();
            SimpleIoc.Default.Reset();
            try { Directory.Delete(_folder, true); } catch (IOException) { }
        }

        /// <summary>MessagingCenter is process-wide: drops what earlier tests' services subscribed.</summary>
        private static void ClearMessagingCenter() =>
            typeof(MessagingCenter).GetMethod("ClearSubscribers", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);

        /// <summary>
        /// Resolved on each use, so after the reset in a new test they refer to that test's
        /// services.
        /// </summary>
        private static IUserManagementService Users => Container.Current.Resolve<IUserManagementService>();
        private static IRequestManagementService Requests => Container.Current.Resolve<IRequestManagementService>();

        /// <summary>
        /// Stores a member with fresh ids and the given state. A null activePolicy leaves the
        /// member with no policy; otherwise the policy has that active flag and no vehicles.
        /// </summary>
        private static void SetMember(RegistrationState state, bool? activePolicy) =>
            Users.UpdateUser(new User
            {
                UserId = Guid.NewGuid(), ProfileId = Guid.NewGuid(), Username = "member", RegistrationState = state,
                Policy = activePolicy == null ? null : new Policy { IsActive = activePolicy.Value, Vehicles = new List<Vehicle>() }
            });

        /// <summary>
        /// Subscribes this test object to each message of type T; the handler adds the message to
        /// the shared list under its lock.
        /// </summary>
        private void Record<T>() where T : class => Messaging.Subscribe<T>(this, m => { lock (_messages) _messages.Add(m); });

        /// <summary>
        /// Waits up to 200 × 50 ms, about 10 seconds, for the first recorded message of type T, and
        /// otherwise throws with the type's name. Found messages stay in the list, so a second call
        /// returns the same one.
        /// </summary>
        private async Task<T> Next<T>() where T : class
        {
            for (var i = 0; i < 200; i++)
            {
                lock (_messages)
                    if (_messages.OfType<T>().FirstOrDefault() is T found) return found;
                await Task.Delay(50);
            }
            throw new TimeoutException(typeof(T).Name);
        }

        /// <summary>
        /// Builds the policy reply. The flag is lower-cased because JSON booleans are lower case:
        /// true gives "IsPolicyActive":true. Its one enabled service carries the grouping that the
        /// refresh test reads back.
        /// </summary>
        private static string Policy(bool active) =>
            $"{{\"IsSuccessful\":true,\"IsPolicyActive\":{active.ToString().ToLower()},\"Policy\":{{\"PolicyNumber\":\"P-1\",\"IsActive\":{active.ToString().ToLower()}," +
            "\"EnabledServices\":[{\"DisplayName\":\"Flat Tyre Assist\",\"Groupings\":\"Roadside Assist\",\"RequiresVehicleSelection\":true," +
            "\"ServiceDefinitionId\":\"5332f075-0eca-41d9-936c-0d8a4a2988ab\"}],\"Vehicles\":[]}}";

        /// <summary>
        /// Kept in a field so the handler stays alive for the whole test.
        /// </summary>
        private AppMessageHandler _gate; // MessagingCenter holds its subscribers weakly

        /// <summary>
        /// Opens the gate as the app starts: the landing page becomes the main page, the handler is
        /// built over it, and ApplicationLoadedEvent is sent. The modal stack is read straight
        /// after Send, so only pages pushed during the send are returned, or null; later pushes
        /// need Until.
        /// </summary>
        private Page Gate(out ContentPage landing)
        {
            landing = new LandingView();
            Application.Current.MainPage = landing; // as CeriumAppBase starts
            _gate = new AppMessageHandler(landing);
            Messaging.Send(new ApplicationLoadedEvent());
            return landing.Navigation.ModalStack.LastOrDefault();
        }

        /// <summary>
        /// Rows: an unset or OTP-pending member gets the registration page, while a registered
        /// member without a policy, or with an inactive one, gets the policy error page.
        /// </summary>
        [Theory]
        [InlineData(RegistrationState.NotSet, null, typeof(RegistrationView))]
        [InlineData(RegistrationState.AwaitingOtpVerfication, null, typeof(RegistrationView))]
        [InlineData(RegistrationState.Registered, null, typeof(PolicyVerficationErrorView))]
        [InlineData(RegistrationState.Registered, false, typeof(PolicyVerficationErrorView))]
        public void LandingGate_WithoutRegistrationOrActivePolicy_ShowsThePageThatIsMissing_WhoseBackLeavesTheApp(RegistrationState state, bool? activePolicy, Type expected)
        {
            SetMember(state, activePolicy);
            // Both commands are recorded, so an empty list shows the gate neither dismissed the
            // landing page nor ended the app before the back press.
            Record<DismissLandingPageCommand>();
            Record<KillApplicationProcessCommand>();

            var shown = Gate(out _);

            Assert.IsType(expected, shown);
            Assert.Empty(_messages);
            // True means the page handled the back press itself; the only message it then produces
            // is the command to end the app process.
            Assert.True(shown.SendBackButtonPressed());
            Assert.IsType<KillApplicationProcessCommand>(Assert.Single(_messages));
        }

        private void StartVersionCheck(string minimum)
        {
            // The server offers 1.3.0 as the latest with the given minimum. With the app at 1.2.0,
            // a minimum of 1.3.0 makes the app unusable, while 1.0.0 only recommends the update.
            _cerium.ServeVersion(TestTenant.ProductId, "1.3.0", minimum, "https://store.example/app"); // the app is 1.2.0
            Container.Current.Register<IVersionCheckingService, VersionCheckingService>();
            Container.Current.RegisterOnce<IApplicationUsabilityService, ApplicationUsabilityService>();
            // Resolving the usability service creates it here, before Gate sends the loaded event.
            Container.Current.Resolve<IApplicationUsabilityService>();
        }

        [Fact]
        public async Task VersionCheck_BelowTheMinimum_StopsTheAppAtItsStartWithUpdateApplication()
        {
            StartVersionCheck("1.3.0");

            Gate(out var landing);

            // The usability page arrives only after the version reply, so the modal stack is
            // polled.
            var view = await Until(() => landing.Navigation.ModalStack.LastOrDefault() as ApplicationUsabilityView);
            Assert.NotNull(view);
            Assert.True(Descendants(view).OfType<Button>().Single(b => b.Text == "Update Application").IsVisible);
        }

        [Fact]
        public async Task VersionCheck_RecommendedUpdate_IsMentioned()
        {
            StartVersionCheck("1.0.0");
            // Alerts are recorded before the gate opens, so an alert raised during start-up is
            // caught.
            var alerts = RecordAlerts();

            Gate(out _);

            // Exactly one alert is raised, titled for the available update.
            Assert.Equal("Application Update Available", Assert.Single(await UntilAlerts(alerts)).Title);
        }

        [Fact]
        public async Task LandingGate_RegisteredWithActivePolicy_DismissesLandingRefreshesThePolicyAndStartsUploads()
        {
            SetMember(RegistrationState.Registered, true);
            // With this reply served, the policy refresh succeeds.
            _cerium.Serve("/cerium/getPolicyInformation", Policy(true));
            Record<DismissLandingPageCommand>();
            Record<PolicyInformationUpdatedEvent>();
            Record<StartWorkflowDataUploaderCommand>();

            // A registered member with an active policy gets no modal page from the gate.
            Assert.Null(Gate(out _));

            // Next searches the whole recorded list, so these three awaits pass in whatever order
            // the messages arrived.
            Assert.True((await Next<DismissLandingPageCommand>()).WaitForPolicyRefresh);
            await Next<StartWorkflowDataUploaderCommand>();
            await Next<PolicyInformationUpdatedEvent>();
            var service = Users.GetUser().Policy.EnabledServices.Single();
            // The refreshed policy replaced the stored one: the number and the grouping come from
            // the JSON that Policy builds.
            Assert.Equal(("P-1", "Roadside Assist"), (Users.GetUser().Policy.PolicyNumber, service.ServiceGroupings.Single()));
        }

        [Fact]
        public async Task LandingGate_PolicyRefreshFails_TellsTheMemberWhoRetries()
        {
            SetMember(RegistrationState.Registered, true);
            Application.Current.MainPage = new ContentPage();
            var alerts = RecordAlerts();
            Record<PolicyInformationUpdatedEvent>();

            // No policy reply is served yet, so the first refresh fails and raises the retry
            // alert.
            Gate(out _);

            var shown = Assert.Single(await UntilAlerts(alerts));
            Assert.Equal(("Policy Information", "Retry"), (shown.Title, shown.Accept));
            // Nothing has been recorded while the alert waits, so no policy update went out.
            Assert.Empty(_messages);
            _cerium.Serve("/cerium/getPolicyInformation", Policy(true));
            // SetResult(true) answers the alert as if Retry were tapped, and the retry now finds
            // the served reply.
            shown.SetResult(true);
            await Next<PolicyInformationUpdatedEvent>();
            Assert.Equal("P-1", Users.GetUser().Policy.PolicyNumber);
        }

        [Theory]
        [InlineData(true, null)]
        [InlineData(false, typeof(PolicyVerficationErrorView))]
        public async Task Registration_OtpAccepted_RegistersMemberAndGateDecidesOnTheNewPolicy(bool active, Type expected)
        {
            // The server answers registration with this profile id, OTP submission with
            // credentials, and the policy lookup with the row's active flag.
            var profile = Guid.NewGuid();
            _cerium.Serve("/cerium/register", $"{{\"IsSuccessful\":true,\"CeriumProfileId\":\"{profile}\"}}");
            _cerium.Serve("/cerium/submitOtpVerification", "{\"IsSuccessful\":true,\"Username\":\"member\",\"Password\":\"secret\"}");
            _cerium.Serve("/cerium/getPolicyInformation", Policy(active));
            Record<DismissLandingPageCommand>();
            // With no stored member, the gate shows the registration page first.
            Assert.IsType<RegistrationView>(Gate(out var landing));

            Assert.True((await Users.RegistrationUser("Ann", "Lee", "0820000000", "123")).IsSuccessful);
            // Registration stores the member as awaiting OTP, with the profile id the server
            // returned.
            Assert.Equal((RegistrationState.AwaitingOtpVerfication, profile), (Users.GetUser().RegistrationState, Users.GetUser().ProfileId));
            // A successful OTP marks the member registered and signs in with the returned
            // username, which SigningInAuthentication accepts.
            Assert.True((await Users.SubmitOtp(profile, "1234")).IsSuccessful);

            Assert.Equal(RegistrationState.Registered, Users.GetUser().RegistrationState);
            Assert.Equal("member", Oxide.LoggedInUsername);
            // An active policy dismisses the landing page without waiting for a refresh; an
            // inactive one leaves the policy error page on top of the landing page's modal stack.
            if (expected == null)
                Assert.False((await Next<DismissLandingPageCommand>()).WaitForPolicyRefresh);
            else
                Assert.IsType(expected, landing.Navigation.ModalStack.Last());
        }

        [Fact]
        public async Task Registration_RefusedByCerium_KeepsMemberUnregisteredWithCeriumsMessage()
        {
            // A refused registration carries UiMessage, which the response passes on as is.
            _cerium.Serve("/cerium/register", "{\"IsSuccessful\":false,\"UiMessage\":\"Unknown ID number\"}");

            var response = await Users.RegistrationUser("Ann", "Lee", "0820000000", "123");

            Assert.Equal((false, "Unknown ID number"), (response.IsSuccessful, response.UiMessage));
            // A refused registration stores no member.
            Assert.False(Users.HasUser());
        }

        [Fact]
        public async Task CeriumCalls_EachCarriesOnlyItsOwnToken()
        {
            _cerium.Serve("/cerium/getPolicyInformation", Policy(true));
            _cerium.Serve("/cerium/register", "{\"IsSuccessful\":false}");
            var client = Container.Current.Resolve<ICeriumClient>();

            // Eight policy calls run at once through the one shared client, each with its own
            // token.
            await Task.WhenAll(Enumerable.Range(0, 8).Select(i => client.GetPolicyInformation(new GetPolicyInformationRequest(), "t" + i)));
            await Users.RegistrationUser("Ann", "Lee", "0820000000", "123");

            var received = _cerium.Received.ToList();
            // Sorted before comparing, since concurrent requests reach the server in any order.
            // Each token must appear exactly once, prefixed with Bearer.
            Assert.Equal(Enumerable.Range(0, 8).Select(i => "Bearer t" + i).OrderBy(t => t), received.Where(r => r.Path == "/cerium/getPolicyInformation").Select(r => r.Authorization).OrderBy(t => t));
            // The registration call, made without a token, reaches the server with no
            // Authorization header.
            Assert.Null(received.Single(r => r.Path == "/cerium/register").Authorization);
        }

        /// <summary>
        /// Creates an active assistance request for a registered member. A null stateReply leaves
        /// the state path unserved, so polling that state fails.
        /// </summary>
        private async Task<AssistanceRequest> RequestAssistance(string stateReply)
        {
            SetMember(RegistrationState.Registered, true);
            _cerium.Serve("/cerium/requestAssistance", "{\"IsSuccessful\":true,\"Reference\":\"REF-7\",\"BrokerageId\":\"0b0b0b0b-0000-4000-8000-000000000007\"}");
            if (stateReply != null)
                _cerium.Serve("/cerium/getAssistanceRequestState", stateReply);
            var item = new RequestAssistanceActionItem { Description = "Roadside Assist", ServiceType = ServiceType.Roadside };
            // Only the request's success is checked here; the returned request is what later
            // asserts compare against.
            var response = await Requests.CreateRequestAssistance(item, Guid.NewGuid(), null, new AddressLocation { Latitude = 1, Longitude = 2 }, null);
            Assert.True(response.IsSuccessful);
            return response.Request;
        }

        /// <summary>
        /// Rows map Cerium's numeric states to RequestState values: 2 is ServiceProviderAssigned
        /// and 3 CompanyAssigned, which stay active, while 4 is Cancelled and 5 Arrived, which end
        /// the request.
        /// </summary>
        [Theory]
        [InlineData(2, RequestState.ServiceProviderAssigned, true)]
        [InlineData(3, RequestState.CompanyAssigned, true)]
        [InlineData(4, RequestState.Cancelled, false)]
        [InlineData(5, RequestState.Arrived, false)]
        public async Task ActiveRequest_MovesToTheStateCeriumReports(int ceriumState, RequestState expected, bool stillActive)
        {
            Record<RequestUpdatedEvent>();

            var request = await RequestAssistance($"{{\"IsSuccessful\":true,\"State\":{ceriumState},\"AssignedServiceProvider\":{{\"KnownAs\":\"Sam\",\"Location\":{{\"Latitude\":1.5,\"Longitude\":2.5}}}}}}");

            // The first update event carries the polled state, the provider's known-as name and
            // the provider's location from the reply.
            var updated = (await Next<RequestUpdatedEvent>()).Request;
            Assert.Equal(("REF-7", expected, "Sam", 1.5), (updated.Reference, updated.RequestStateBase.State, updated.ServiceProviderName, updated.ServiceProviderLocation.Latitude));
            // While the request is active, the active request is the one just made; once it is
            // cancelled or arrived, none is active and ?. gives null.
            Assert.Equal(stillActive ? request.BrokerageId : (Guid?)null, Requests.GetActiveAssistanceRequest()?.BrokerageId);
        }

        /// <summary>Home as the main page makes it, with the tenant's resources the main page sets.</summary>
        private static HomeView NewHome()
        {
            Application.Current.Resources = new Syretia.Cerium.VALDERO.Resources.VALDEROResourceDictionary();
            Container.Current.Register<HomeViewModel>();
            Container.Current.Register<MainMenuViewModel>();
            // The location service gets a default config and listeners that have nothing to
            // continue.
            Container.Current.Register<ILocationService>(() => new LocationService(new LocationConfig(), new NoTaskListeners()));
            return new HomeView();
        }

        [Fact]
        public async Task Home_Shown_SendsAssistanceToTheMembersGpsPosition()
        {
            SetMember(RegistrationState.Registered, true);
            ((GeolocatorImplementation)CrossGeolocator.Current).Position = new Plugin.Geolocator.Abstractions.Position(-33.9, 18.4);
            var home = NewHome();

            // Building the master page over home is what shows it; the page object itself is not
            // needed.
            _ = new MasterPage(new MainMenuView(), home);

            var location = Container.Current.Resolve<HomeViewModel>().AssistanceLocation;
            // The view model fills AssistanceLocation once it has read a position, so the test
            // polls up to 100 × 20 ms while latitude is still 0.
            for (var i = 0; i < 100 && location.Latitude == 0; i++)
                await Task.Delay(20);
            Assert.Equal((-33.9, 18.4), (location.Latitude, location.Longitude));
        }

        /// <summary>The main page as the app makes it once the member is through the gate, with Carbonite started.</summary>
        private Application StartMainPage()
        {
            SetMember(RegistrationState.Registered, true);
            // The new Application keeps the current styling dictionary, so pages built under it
            // find the same styles.
            var styling = Application.Current.Resources;
            var app = new Application { Resources = styling };
            // Loading through an Android activity gives the app the platform's navigation before
            // any page is pushed.
            new Head().Load(app);
            var home = NewHome();
            Container.Current.Register<CarbonConfiguration>();
            Container.Current.Register(() => new SasTokenConfiguration { BlobStoreSasTokenConfiguration = new BlobStoreSasTokenConfiguration(), ServiceBusSasTokenConfiguration = new ServiceBusSasTokenConfiguration() });
            var listeners = new NoTaskListeners();
            Container.Current.Register<ILocationTaskListener>(() => listeners);
            Container.Current.Register<ICarboniteTaskListener>(() => listeners);
            Container.Current.Register<IConnectivityService, ConnectivityService>();
            DependencyService.RegisterSingleton<IConnectivityPlatformService>(new OfflineConnectivityPlatformService());
            // Carbonite starts only after its configuration, SAS settings, listeners and offline
            // connectivity are registered.
            Carbonite.Init();
            Container.Current.Register<ApplicationInformationViewModel>();
            // The main page is a master page over menu and home; tests reach its Flyout and
            // Detail.
            app.MainPage = new MasterPage(new MainMenuView(), home);
            return app;
        }

        /// <summary>
        /// Each tenant's main menu must offer Insure New Item, starting the same workflow.
        /// </summary>
        [Theory]
        [InlineData(typeof(Syretia.Cerium.VALDERO.VALDEROTenantConfig))]
        [InlineData(typeof(Syretia.Cerium.Syretia.SyretiaTenantConfig))]
        [InlineData(typeof(Syretia.Cerium.QuameDex.SyretiaTenantConfig))]
        public void InsureNewItem_FromTheMenu_StartsTheTenantsWorkflowOnceTheMemberAgrees(Type tenant)
        {
            var app = StartMainPage();
            Record<InvokeWorkFlowItemCommand>();
            // Each menu item is a layout whose single child is the button.
            var menu = ((CeriumTenantConfig)Activator.CreateInstance(tenant)).GetMainMenuItems();

            ((IButtonController)menu.Select(i => (Button)i.Children.Single()).Single(b => b.Text == "Insure New Item")).SendClicked();
            // The tap pushes a popup whose only visible buttons are Yes and No; running its
            // confirm action sends the workflow command.
            var popup = Assert.IsType<SyretiaPopup>(app.MainPage.Navigation.ModalStack.Last());
            Assert.Equal(new[] { "Yes", "No" }, Descendants(popup).OfType<Button>().Where(b => b.IsVisible).Select(b => b.Text));
            popup.ConfirmAction.Execute(null);

            var started = Assert.IsType<InvokeWorkFlowItemCommand>(Assert.Single(_messages)).WorkflowActionItem;
            // ForceNewInstance is true, so a fresh instance of the workflow is asked for.
            Assert.Equal(("InsureNewItem", true), (started.WorkflowName, started.ForceNewInstance));
        }

        [Fact]
        public void SyretiaMenu_History_OpensInTheMainPageWhoseToolbarOpensTheMenu()
        {
            var app = StartMainPage();
            var styling = new Syretia.Cerium.Syretia.Services.SyretiaStylingResourceService().GetResourceDictionary();
            app.Resources = new Syretia.Cerium.QuameDex.Resources.SyretiaResourceDictionary(styling); // as the Syretia app's main page sets them
            Container.Current.Register<RequestHistoryViewModel>();
            // One completed workflow request, so the history list has a single entry titled by its
            // workflow name.
            Requests.CreateWorkflowRequest(new WorkflowCompletedEvent { WorkflowName = "WindscreenClaim" }, new WorkflowActionItem(), null);
            var flyout = (FlyoutPage)app.MainPage;
            var history = new Syretia.Cerium.Syretia.SyretiaTenantConfig().GetMainMenuItems().Select(i => (Button)i.Children.Single()).Single(b => b.Text == "History");

            // The menu is opened first so the test can see the tap close it.
            flyout.IsPresented = true;
            ((IButtonController)history).SendClicked();

            // The tap puts the history page in the flyout's detail and hides the menu.
            var page = Assert.IsType<RequestHistoryView>(flyout.Detail);
            Assert.False(flyout.IsPresented);
            Assert.Equal("WindscreenClaim", Assert.Single(((RequestHistoryViewModel)page.BindingContext).Requests).Title);
            // The history page's style keys must all be present in the styling dictionary set as
            // app resources.
            Assert.All(new[] { "RequestHistoryOuterStack", "RequestHistoryTitleLabel", "RequestHistoryDetailLabel" }, key => Assert.True(styling.ContainsKey(key), key));
            ((IButtonController)Descendants(page).OfType<ToolBarControl>().SelectMany(Descendants).OfType<Button>().Single()).SendClicked();
            // The toolbar's single button opens the menu again.
            Assert.True(flyout.IsPresented);
        }

        [Fact]
        public async Task ApplicationInformation_CountsTheWorkflowsWhenShownAndAfterARefresh()
        {
            var app = StartMainPage();
            // AllWorkflows is the collection the information page counts, so adding to it changes
            // the count without a server.
            var workflows = Container.Current.Resolve<ICarbonModelService>().AllWorkflows;
            workflows.Add(new WorkflowGroupViewModel("Claims"));

            await NavigationHelper.PushModalAsync(new ApplicationInformationView());

            var info = (ApplicationInformationViewModel)app.MainPage.Navigation.ModalStack.Last().BindingContext;
            // The text is filled after the page is shown; ?. covers the null before then.
            Assert.NotNull(await Until(() => info.WorkflowInformation?.StartsWith("Number of available workflows : 1") == true ? info : null));
            workflows.Add(new WorkflowGroupViewModel("Yard"));
            // The refresh event makes the view model count again, so the text now starts with 2.
            Messaging.Send(new RefreshWorkflowListSucceededEvent());
            Assert.NotNull(await Until(() => info.WorkflowInformation.StartsWith("Number of available workflows : 2") ? info : null));
        }

        [Fact]
        public void CallCentre_ButtonAndPolicyNotFoundsCall_OfferedOnlyWhereTheTenantHasANumber()
        {
            // The test tenant has a call centre number, so both the call centre control and the
            // policy error page's call option are shown.
            Assert.True(new ContactCallCentre().IsVisible);
            Assert.True(CallForAssistance(new PolicyVerficationErrorView()).IsVisible);

            // SimpleIoc throws on a second registration of the same type, so the test tenant's
            // information is removed before the other tenant's is registered.
            SimpleIoc.Default.Unregister<ApplicationInformation>(); // the app is Libra's instead
            CompositionRoot.RegisterApplicationInformation(new Syretia.Cerium.Libra.LibraTenantConfig(), new CeriumApplicationState(), CeriumSettings.DefaultSettings());
            // An inactive policy makes the gate show the policy error page, where the call option
            // is checked.
            SetMember(RegistrationState.Registered, false);

            Assert.False(new ContactCallCentre().IsVisible);
            // With the other tenant, neither the call centre control nor the error page's call
            // option is visible.
            Assert.False(CallForAssistance(Gate(out _)).IsVisible);
        }

        /// <summary>
        /// The call option is the single stack layout with a gesture recognizer; Single throws if a
        /// page has none or more than one.
        /// </summary>
        private static View CallForAssistance(Page page) => Descendants(page).OfType<StackLayout>().Single(s => s.GestureRecognizers.Count > 0);

        [Fact]
        public void UploadsPage_ListsTheMembersWorkflowUploadsWithTheirStates_AndRefreshes()
        {
            var app = StartMainPage();
            // Completing capture queues one workflow item for upload, which the uploads list must
            // show.
            Container.Current.Resolve<ICarbonWorkflowManagementService>().WorkflowCapturingCompleted(new CarbonWorkflowItemMeta
                { WorkflowInstanceId = Guid.NewGuid(), ModelPackageId = Guid.NewGuid(), WorkflowInitiationName = "WindscreenClaim", DisplayName = "WindscreenClaim" });

            ((IButtonController)CeriumAppBase.TenantConfig.GetMainMenuItems().Select(i => (Button)i.Children.Single()).Single(b => b.Text == "Uploads")).SendClicked();

            // The Uploads menu button swaps the detail page; its single list view holds the queued
            // workflows.
            var list = Descendants(((FlyoutPage)app.MainPage).Detail).OfType<ListView>().Single();
            var upload = Assert.Single(list.ItemsSource.Cast<CarbonWorkflowItemViewModel>());
            Assert.Equal("WindscreenClaim", upload.Name);
            Assert.False(string.IsNullOrEmpty(upload.StateMessage));
            ((IListViewController)list).SendRefreshing(); // pulled down
            // After the pull-down refresh, the list is no longer marked as refreshing.
            Assert.False(list.IsRefreshing);
        }

        [Fact]
        public async Task MenuFooter_EnvironmentTapped_OpensApplicationInformationWithItsDeveloperMenu()
        {
            var app = StartMainPage();

            // The footer sits in the flyout menu; tapping its Production label opens the
            // information page.
            var footer = Descendants(((FlyoutPage)app.MainPage).Flyout).OfType<MainMenuFooter>().Single();
            Assert.DoesNotContain(Descendants(footer), e => e is Button b && b.IsVisible); // no log-out command is bound
            Descendants(footer).OfType<Label>().Single(l => l.Text == "Production").GestureRecognizers.OfType<TapGestureRecognizer>().Single().Command.Execute(null);

            // The information page is pushed as a modal, so it is polled for.
            var page = Assert.IsType<ApplicationInformationView>(await Until(() => app.MainPage.Navigation.ModalStack.LastOrDefault()));
            // The developer menu is the parent of its heading label; it starts hidden and shows
            // once the view model's command runs.
            var developerMenu = Descendants(page).OfType<Label>().Single(l => l.Text == "Developer Menu").Parent;
            Assert.False(((VisualElement)developerMenu).IsVisible);
            ((ApplicationInformationViewModel)page.BindingContext).ShowDeveloperMenuCommand.Execute(null);
            Assert.True(((VisualElement)developerMenu).IsVisible);

            var alerts = RecordAlerts();
            ((IButtonController)Descendants(page).OfType<Button>().Single(b => b.Text == "Release Notes")).SendClicked();
            var notes = Assert.Single(await UntilAlerts(alerts));
            // Release notes appear as an alert titled with the tenant's application title and
            // holding the release notes TestCeriumTenant supplies.
            Assert.Equal("Cerium Test", notes.Title);
            Assert.Contains("Initial Release", notes.Message);
        }

        [Fact]
        public async Task Profile_RequestPolicyDocument_CeriumSendsItAndTheMemberIsTold()
        {
            SetMember(RegistrationState.Registered, true);
            // The server accepts the document request, so the profile page tells the member with
            // an alert.
            _cerium.Serve("/cerium/requestPolicyPdf", "{\"IsSuccessful\":true}");
            Application.Current.MainPage = new ContentPage();
            var alerts = RecordAlerts();

            ((IButtonController)Descendants(new Profile()).OfType<Button>().Single(b => b.Text == "Request Policy Document")).SendClicked();

            Assert.Equal("Policy Document", Assert.Single(await UntilAlerts(alerts)).Title);
            // The request carries the signed-in member's token, token-member, as
            // SigningInAuthentication issues it.
            Assert.Equal("Bearer token-member", _cerium.Received.Single(r => r.Path == "/cerium/requestPolicyPdf").Authorization);
        }

        private List<AlertArguments> RecordAlerts()
        {
            var alerts = new List<AlertArguments>();
            // Catches every alert any page raises through MessagingCenter; adds are locked because
            // alerts may come from other threads.
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) => { lock (alerts) alerts.Add(alert); });
            return alerts;
        }

        /// <summary>
        /// Waits up to 100 × 50 ms for the first alert and returns the list either way, so an empty
        /// list fails at the caller's Single.
        /// </summary>
        private static async Task<List<AlertArguments>> UntilAlerts(List<AlertArguments> alerts)
        {
            for (var i = 0; i < 100 && alerts.Count == 0; i++)
                await Task.Delay(50);
            return alerts;
        }

        /// <summary>
        /// Depth-first over the logical tree, each child before its own descendants.
        /// </summary>
        private static IEnumerable<Element> Descendants(Element element) =>
            ((IElementController)element).LogicalChildren.SelectMany(c => new[] { c }.Concat(Descendants(c)));

        /// <summary>
        /// Polls up to 200 × 25 ms and returns null on timeout instead of throwing; an exception
        /// from the probe is not caught.
        /// </summary>
        private static async Task<T> Until<T>(Func<T> probe) where T : class
        {
            for (var i = 0; i < 200; i++)
            {
                if (probe() is T found) return found;
                await Task.Delay(25);
            }
            return null;
        }

        [Fact]
        public async Task HomeCard_ActiveRequest_ShowsEachNewStateAndProvider()
        {
            // Home is built before the request, so its card receives the first update's provider
            // and state.
            var home = NewHome();
            Record<RequestUpdatedEvent>();

            await RequestAssistance("{\"IsSuccessful\":true,\"State\":2,\"AssignedServiceProvider\":{\"KnownAs\":\"Sam\"}}");
            await Next<RequestUpdatedEvent>();

            // Collects the label texts among the card's children and grandchildren only; Prepend
            // keeps each child itself in the list.
            var card = ((IElementController)home.assistanceRequestedView).LogicalChildren.SelectMany(c => ((IElementController)c).LogicalChildren.Prepend(c)).OfType<Label>().Select(l => l.Text);
            Assert.Contains("Sam", card);
            // The labels are joined into one string, so the state name matches even when it sits
            // inside a longer label text.
            Assert.Contains(RequestState.ServiceProviderAssigned.ToString(), string.Join("|", card));
        }

        [Fact]
        public async Task ActiveRequest_StateUnreadable_AnnouncesPollingFailure()
        {
            Record<RequestStatePollingFailureEvent>();

            // No state reply is served, so polling fails and announces the failure.
            var request = await RequestAssistance(null);

            await Next<RequestStatePollingFailureEvent>();
            // The failed poll leaves the request in its first state, AwaitingAssignment.
            Assert.Equal(RequestState.AwaitingAssignment, Requests.GetActiveAssistanceRequest().RequestStateBase.State);
        }

        [Fact]
        public async Task CancelRequest_AcceptedByCerium_EndsTheRequest()
        {
            var request = await RequestAssistance("{\"IsSuccessful\":true,\"State\":0}");
            _cerium.Serve("/cerium/cancelAssistanceRequest", "{\"IsSuccessful\":true}");

            // The cancel is accepted, so no request stays active and the latest stored request is
            // marked Cancelled.
            Assert.True((await Requests.CancelRequest(request.BrokerageId)).IsSuccessful);

            Assert.Null(Requests.GetActiveAssistanceRequest());
            Assert.Equal(RequestState.Cancelled, Requests.GetLatestRequest(1).OfType<AssistanceRequest>().Single().RequestStateBase.State);
        }

        [Fact]
        public async Task RequestAssistance_RefusedByCerium_KeepsNoRequest()
        {
            SetMember(RegistrationState.Registered, true);
            _cerium.Serve("/cerium/requestAssistance", "{\"IsSuccessful\":false,\"UiMessage\":\"No cover\"}");

            // A refused request returns Cerium's message, and no active request is kept.
            var response = await Requests.CreateRequestAssistance(new RequestAssistanceActionItem(), Guid.NewGuid(), null, new AddressLocation(), null);

            Assert.Equal((false, "No cover"), (response.IsSuccessful, response.UiMessage));
            Assert.Null(Requests.GetActiveAssistanceRequest());
        }

        [Fact]
        public async Task WorkflowPage_OverTheFlyoutMainPage_IsPushedOverIt()
        {
            // A flyout main page with one modal already pushed before the workflow page goes on.
            var app = new Application { MainPage = new FlyoutPage { Flyout = new ContentPage { Title = "Menu" }, Detail = new ContentPage() } };
            new Head().Load(app); // Android's navigation: no page stack outside a NavigationPage
            await NavigationHelper.PushModalAsync(new ContentPage());
            var workflowPage = new ContentPage();

            await NavigationHelper.PopToRootAndPushModalAsync(workflowPage, animated: false, clearModalStack: true);

            // With clearModalStack set, the earlier modal is removed and the workflow page is the
            // only one left.
            Assert.Same(workflowPage, Assert.Single(app.MainPage.Navigation.ModalStack));
        }

        /// <summary>
        /// Exposes the activity's protected LoadApplication so tests can load an Application as the
        /// Android head does.
        /// </summary>
        private sealed class Head : Xamarin.Forms.Platform.Android.FormsApplicationActivity
        {
            public void Load(Application app) => LoadApplication(app);
        }

        private sealed class TestCeriumTenant : CeriumTenantConfig
        {
            /// <summary>
            /// The product id matches the one StartVersionCheck serves a version for.
            /// </summary>
            public TestCeriumTenant() { ApplicationTitle = "Cerium Test"; AndroidProductPlatformId = TestTenant.ProductId; }
            /// <summary>
            /// The call centre test relies on this tenant having a number.
            /// </summary>
            public override string CallCentreNumber => "000";
            public override bool EnableAnimationOnNavigation => false;
            public override ReleaseNotesBase ReleaseNotes { get; } = new Syretia.Cerium.VALDERO.VALDEROReleaseNotes();
            /// <summary>
            /// No action items or workflow sources, so the tests start with nothing to list.
            /// </summary>
            public override List<ViewableActionItem> GetActionItems() => new List<ViewableActionItem>();
            public override IEnumerable<WorkflowSource> CreateWorkflowSources() => new List<WorkflowSource>();
            public override CarbonStylingPalette GetCarbonStylingPalette() => new CarbonStylingPalette();
        }

        private sealed class TestResources : ResourceBase { }

        private sealed class TestHardware : IHardwareService
        {
            /// <summary>
            /// A fixed device id; GetDeviceInfo returns null.
            /// </summary>
            public string DeviceId => "device-1";
            public DeviceInfo GetDeviceInfo() => null;
        }

        /// <summary>The head's account store: any sign-in succeeds, and the account is kept.</summary>
        private sealed class SigningInAuthentication : IAuthenticationPlatformService
        {
            public string AccessToken { get; private set; }
            public string Username { get; private set; }
            public string IdentityToken => null;
            public ICollection<IClaim> GetClaims() => new List<IClaim>();
            /// <summary>
            /// LogOut clears both the token and the username.
            /// </summary>
            public void LogOut() => AccessToken = Username = null;
            public Task RefreshTokenAsync() => Task.CompletedTask;
            /// <summary>
            /// Password sign-in and saved-user sign-in both succeed and set the token to token-
            /// followed by the username.
            /// </summary>
            public Task<ILoginResponse> Login(string username, string password) => LoginForCreditialSavedUser(username);
            public Task<ILoginResponse> LoginForCreditialSavedUser(string username)
            {
                (AccessToken, Username) = ("token-" + username, username);
                return Task.FromResult<ILoginResponse>(new LoginResponse { LoggedInSuccessfully = true });
            }
            public void UserAuthenticated() { }
            public void UserNotAuthenticated() { }
            public void SaveUserCreditials(string username, string password) { }
            public void DeleteExpiredAccounts(DateTime? expiryDate = null) { }
        }
    }
}
