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
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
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
using CalveTor.Silicon.Common.Contracts.Messages.Event;
using CalveTor.Silicon.Common.Services;
using CalveTor.Silicon.Common.TaskListeners;
using CalveTor.Silicon.ViewModels;
using CalveTor.Silicon.ViewModels.Login;
using GalaSoft.MvvmLight.Ioc;
using Syretia.Silicon.Fleet;
using Syretia.Silicon.Fleet.Services;
using Xamarin.Forms;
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
        private const string NewPerson = "082 555 0101", PersonWithLogin = "+27 82 555 0202", Stranger = "082 555 0999";
        private static readonly Guid NorthPackage = new Guid("a1000000-0000-4000-8000-00000000000a"), SouthPackage = new Guid("b2000000-0000-4000-8000-00000000000b");
        private readonly string _folder = Directory.CreateTempSubdirectory("silicon-tests").FullName;
        private readonly FakePotassium _potassium = new FakePotassium();
        private readonly FakeHelium _helium = new FakeHelium();
        private readonly ConcurrentQueue<string> _events = new ConcurrentQueue<string>();
        private readonly StringWriter _log = new StringWriter();
        private readonly TextWriter _console = Console.Out;
        private readonly DiskFileService _files;
        private IUserManagementService _users;

        public SiliconTests()
        {
            Console.SetOut(TextWriter.Synchronized(_log)); // the framework's Logger writes here
            _files = new DiskFileService(_folder);
            Forms.Init(null, null);
            ClearMessagingCenter();
            SimpleIoc.Default.Reset();
            Container.Current.Register<IFileService>(() => _files);
            Container.Current.Register<IDatabaseService, DatabaseService>();
            Container.Current.Register<IHardwareService, FixedHardwareService>();
            Container.Current.Register<IResourceService, ResourceService>();
            Container.Current.Register<IStylingResourceService, SyretiaStylingResourceService>();
            DependencyService.RegisterSingleton<IDatabasePlatformService>(new TempDatabasePlatformService(_folder));
            DependencyService.Register<IApplicationPlatformService, FixedVersionPlatformService>();
            DependencyService.RegisterSingleton<IConnectivityPlatformService>(new OfflineConnectivityPlatformService());
            DependencyService.RegisterSingleton<IAuthenticationPlatformService>(new OxygenAccountStore(_potassium.IssueToken));
            CalveTorInfrastructure.PotassiumUrlConfigurable = _potassium.Url;
            CalveTorInfrastructure.HeliumHostUrlConfigurable = _helium.Url;
            _potassium.Knows(NewPerson, "Thandi", "Mokoena");
            _potassium.Knows(PersonWithLogin, "Pieter", "Botha", "pbotha", "4321");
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

        public void Dispose()
        {
            Console.SetOut(_console);
            ClearMessagingCenter();
            SimpleIoc.Default.Reset();
            CalveTorInfrastructure.PotassiumUrlConfigurable = null;
            _potassium.Dispose();
            _helium.Dispose();
            try { Directory.Delete(_folder, true); } catch (IOException) { }
        }

        /// <summary>The head's start-up (012 MainActivity), then App's services (045 App.xaml.cs InitServices).</summary>
        private void StartApplication(bool withCarbonite = false)
        {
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
            _users = Container.Current.Resolve<IUserManagementService>();
            _users.AppType = MobileApplicationEnum.SyretiaFleetApp;
            if (withCarbonite)
                Carbonite.Init();
            Oxide.Init(new OAuth2Settings());
        }

        [Theory]
        [InlineData(NewPerson, "2580", "OTP sent|OTP rejected: " + FakePotassium.WrongOtp + "|verified|registered")]
        [InlineData(PersonWithLogin, "4321", "OTP sent|OTP rejected: " + FakePotassium.WrongOtp + "|registered")]
        public async Task Registration_OtpValidated_ThenLoginCreatedWithPinOrExistingLoginTaken(string cellphone, string loginPin, string steps)
        {
            StartApplication();

            var user = await Register(cellphone, "2580");

            Assert.Equal(steps.Split('|'), _events);
            var person = _potassium.PersonWith(cellphone);
            Assert.Equal((UserRegisteringState.Registered, person.PersonId, person.Username, person.Firstname, person.Surname),
                (user.RegisteringState, user.PersonId, user.Username, user.Firstname, user.Surname));
            Assert.Contains(_users.GetAllRegisteredUsers(), u => u.UserId == user.UserId);
            Assert.Null(_users.GetRegisteringUser());
            Assert.NotNull(_potassium.IssueToken(user.Username, loginPin)); // the login signs in with this PIN
            Assert.All(_potassium.Received, r => Assert.Equal((MobileApplicationEnum.SyretiaFleetApp, "test-device"), (r.MobileApplicationEnum, r.DeviceId)));
        }

        [Fact]
        public async Task OtpRequestRefusedByServer_FailsWithServersMessage()
        {
            StartApplication();

            var verification = await RequestOtp(Stranger);

            Assert.Equal(new[] { "OTP refused: " + FakePotassium.UnknownNumber }, _events);
            Assert.Equal((FakePotassium.UnknownNumber, false), (verification.ErrorMessage, verification.OtpRequested));
            Assert.False(_users.GetUserByCellphoneNumber(Stranger)?.IsRegistered ?? false);
        }

        [Fact]
        public async Task ChosenStockyard_HomeListHoldsOnlyTheWorkflowsOfItsPackages()
        {
            var pieter = _potassium.PersonWith(PersonWithLogin);
            pieter.Yards.Add(new EnabledCarbonWorkflowDto { NodeId = Guid.NewGuid(), DisplayName = "North Yard", LinkedCarbonWorkflows = new() { NorthPackage } });
            pieter.Yards.Add(new EnabledCarbonWorkflowDto { NodeId = Guid.NewGuid(), DisplayName = "South Yard", LinkedCarbonWorkflows = new() { SouthPackage } });
            StoreDownloadedWorkflow(NorthPackage, "Intake");
            StoreDownloadedWorkflow(SouthPackage, "Dispatch");
            _ = new Application();
            StartApplication(withCarbonite: true);
            var login = new UserLoginViewModel { SelectedItem = await Register(PersonWithLogin, null), Pin = "4321" };
            login.SignInCommand.Execute(null); // signs in, fetches the person's yards, then their workflows
            await Until(() => _events.Contains("logged in"), "the user is logged in");
            var models = Container.Current.Resolve<ICarbonModelService>();
            await Until(() => models.AllWorkflows.Count == 2 && !models.IsBusyRefreshing, "the yards' workflows are loaded");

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
            Assert.Equal(2, _events.Count(e => e == "yard changed"));
        }

        /// <summary>The verification page, wired as UserVerificationView wires it: the number typed, an OTP requested.</summary>
        private async Task<UserVerificationViewModel> RequestOtp(string cellphone)
        {
            var verification = new UserVerificationViewModel();
            Messaging.Subscribe<ConfirmPersonExistanceSuccessEvent>(this, verification.HandleConfirmPersonExistanceSuccessEvent);
            Messaging.Subscribe<ConfirmPersonExistanceFailureEvent>(this, verification.HandlerConfirmPersonExistanceFailureEvent);
            Messaging.Subscribe<ValidateOTPFailureEvent>(this, verification.HandlerValidateOTPFailureEvent);
            verification.Refresh();
            verification.Cellphone = cellphone;
            verification.RequestOtpCommand.Execute(null);
            await Until(() => verification.OtpRequested || verification.ErrorMessage != null, "the OTP request is answered");
            return verification;
        }

        /// <summary>A wrong OTP, then the texted one; then the PIN page if the person has no login yet.</summary>
        private async Task<User> Register(string cellphone, string pin)
        {
            var verification = await RequestOtp(cellphone);
            verification.Otp = "00000";
            verification.SubmitCommand.Execute(null);
            await Until(() => verification.ErrorMessage != null, "the wrong OTP is rejected");
            Assert.Equal(FakePotassium.WrongOtp, verification.ErrorMessage);
            verification.Otp = _potassium.SmsTo(cellphone);
            verification.SubmitCommand.Execute(null);
            await Until(() => _events.Contains("verified") || _events.Contains("registered"), "the OTP is accepted");
            if (!_events.Contains("registered"))
            {
                new UserRegistrationViewModel { Pin = pin, ConfirmationPin = pin }.SubmitCommand.Execute(null);
                await Until(() => _events.Contains("registered"), "the login is created");
            }
            return _users.GetUserByCellphoneNumber(cellphone);
        }

        /// <summary>Data/SimpleWorkflow.xml as a package's model kept by the downloader, the version Helium recommends.</summary>
        private void StoreDownloadedWorkflow(Guid packageId, string workflowName)
        {
            var model = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Data", "SimpleWorkflow.xml"));
            model.Root.SetAttributeValue("packageId", packageId);
            model.Descendants("workflow").Single(w => (string)w.Attribute("name") == "Simple").SetAttributeValue("name", workflowName);
            model.Root.Add(XElement.Parse("<presentations><carbonModelHasPresentations><presentation Id='00000000-0000-0000-0000-000000000050' targets='AndroidPhone' /></carbonModelHasPresentations></presentations>"));
            _files.WriteAllText($"{packageId}-1.0.0.workflow", model.ToString(), StorageLocation.ApplicationData);
            _helium.ServeVersion(packageId.ToString(), "1.0.0", "1.0.0");
        }

        private void Record<T>(Func<T, string> text) where T : class => Messaging.Subscribe<T>(this, e => _events.Enqueue(text(e)));

        /// <summary>MessagingCenter is process-wide: drops what earlier tests' services subscribed.</summary>
        private static void ClearMessagingCenter() =>
            typeof(MessagingCenter).GetMethod("ClearSubscribers", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);

        private async Task Until(Func<bool> probe, string what)
        {
            for (var waited = 0; waited < 15000 && !probe(); waited += 25)
                await Task.Delay(25);
            if (!probe())
                throw new TimeoutException($"Timed out waiting until {what}. Events: {string.Join(" | ", _events)}\nLog:\n{_log}");
        }
    }
}
