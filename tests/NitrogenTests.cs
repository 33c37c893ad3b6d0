using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Contracts.Messages.Commands;
using CalveTor.Nitrogen.Common.Contracts.Messages.Events;
using CalveTor.Nitrogen.Common.Data;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Data.Oxide;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Nitrogen.Common.Location;
using CalveTor.Nitrogen.Common.Location.Contracts;
using CalveTor.Nitrogen.Common.Services;
using CalveTor.Nitrogen.Oxide;
using CalveTor.Nitrogen.Sqlite.Common;
using CalveTor.Nitrogen.Tracking.Common;
using CalveTor.Nitrogen.Tracking.Common.Contracts.Interfaces;
using CalveTor.Nitrogen.Tracking.Common.Messages.Commands;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using Syretia.Cerium.Common;
using Syretia.Cerium.TaskListeners;
using Xamarin.Forms;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The Nitrogen framework started as a head starts it, with the platform services faked and
    /// Helium served locally. The container and the messenger are process-wide, so each test
    /// starts from empty ones and the tests run one at a time.
    /// </summary>
    [Collection("Nitrogen")]
    public sealed class NitrogenTests : IDisposable
    {
        private readonly string _folder = Directory.CreateTempSubdirectory("nitrogen-tests").FullName;
        private readonly FakeHelium _helium = new FakeHelium();

        public NitrogenTests()
        {
            // Forms must be initialised before DependencyService is used.
            Forms.Init(null, null);
            // Reset before registering, so nothing registered by an earlier test leaks in.
            SimpleIoc.Default.Reset();
            Messenger.Reset();
            Container.Current.Register<IFileService>(() => new InMemoryFileService());
            Container.Current.Register<IDatabaseService, DatabaseService>();
            Container.Current.Register<IWebDownloader, HttpWebDownloader>();
            DependencyService.RegisterSingleton<IDatabasePlatformService>(new TempDatabasePlatformService(_folder));
            DependencyService.Register<IApplicationPlatformService, FixedVersionPlatformService>();
            // Must be set before StartApplication so the framework asks the local Helium.
            CalveTorInfrastructure.HeliumHostUrlConfigurable = _helium.Url;
        }

        public void Dispose()
        {
            _helium.Dispose();
            Messenger.Reset();
            SimpleIoc.Default.Reset();
            // A file still held open makes Delete throw IOException, and the temporary folder is
            // then left behind.
            try { Directory.Delete(_folder, true); } catch (IOException) { }
        }

        /// <summary>The start-up order of the heads: settings blob, framework services, tenant.</summary>
        private static void StartApplication(ApplicationSettings defaults = null)
        {
            // A one-second interval between reachability attempts lets the connectivity test see a
            // change well within Until's 30 s.
            defaults ??= new TestSettings { OxygenUrl = "https://oxygen.example", ConnectivityBetweenAttemptsToReachWebInSeconds = 1 };
            CompositionRoot.UpdateHeliumSettings(defaults);
            CompositionRoot.Init();
            CompositionRoot.RegisterApplicationInformation(new TestTenant(), new ApplicationState(), defaults);
        }

        [Theory]
        [InlineData("1.2.0", "1.0.0", "usable")]
        [InlineData("1.3.0", "1.0.0", "usable, update available")]
        [InlineData("1.3.0", "1.3.0", "unusable: UpdateRequired")]
        [InlineData(null, null, "unusable: UnableToGetCurrentVersionFromServer")]
        public async Task UsabilityCheck_FollowsHeliumReplyForInstalledVersion(string latest, string minimum, string expected)
        {
            if (latest == null)
                _helium.Dispose(); // server unreachable
            else
                _helium.ServeVersion(TestTenant.ProductId, latest, minimum);
            StartApplication();
            Container.Current.Register<IVersionCheckingService, VersionCheckingService>();
            Container.Current.RegisterOnce<IApplicationUsabilityService, ApplicationUsabilityService>();
            var outcomes = new List<string>();
            Messaging.Subscribe<ApplicationUsableEvent>(this, e => outcomes.Add(e.OptionalUpdate ? "usable, update available" : "usable"));
            Messaging.Subscribe<ApplicationUnusableEvent>(this, e => outcomes.Add("unusable: " + e.Reason));

            var service = Container.Current.Resolve<IApplicationUsabilityService>();
            // Bounded so a hung request fails the test instead of stalling the run.
            await service.RefreshApplicationUsablityState().WaitAsync(TimeSpan.FromSeconds(30));

            // Exactly one usability event is expected per refresh.
            Assert.Equal(new[] { expected }, outcomes);
            Assert.Equal(expected.StartsWith("usable"), service.IsApplicationUsable);
        }

        [Fact]
        public async Task SettingsRefreshAtStart_AppliesTheChangedBlob_OneChangedEventPerChangedSetting()
        {
            var changed = new TestSettings { OxygenUrl = "https://oxygen2.example", LoggerSendTimeoutInSeconds = 99 };
            // The record for the blob id points its StoreUrl at /settings, where the changed blob
            // is served.
            _helium.ServeVersion(TestSettings.BlobId.ToString(), "2.0.0", "0.0.0", _helium.Url + "/settings");
            _helium.Serve("/settings", changed.GetVersionedBlob().Blob);
            StartApplication();
            var settings = ApplicationInformation.Current.ApplicationSettings;
            var names = new List<string>();
            // Events may arrive off the test thread, hence the lock.
            Messaging.Subscribe<ApplicationSettingChangedEvent>(this, e => { lock (names) names.Add(e.PropertyName); });

            Messaging.Send(new RefreshApplicationSettingsCommand()); // as the apps' OnStart sends it
            await Until(() => names.Count == 3);

            // The blob leaves out the interval, so its default replaces the 1 the app started with.
            Assert.Equal(new[] { "ConnectivityBetweenAttemptsToReachWebInSeconds", "OxygenUrl", "LoggerSendTimeoutInSeconds" }, names);
            Assert.Equal(("https://oxygen2.example", 99), (settings.OxygenUrl, settings.LoggerSendTimeoutInSeconds));
        }

        [Fact]
        public async Task Connectivity_LostAndBack_RaisesBothEvents()
        {
            var device = new SwitchableConnectivityPlatformService { HasConnectionEnabled = true };
            DependencyService.RegisterSingleton<IConnectivityPlatformService>(device);
            StartApplication();
            Container.Current.Register<IConnectivityService, ConnectivityService>();
            var service = Container.Current.Resolve<IConnectivityService>();
            var events = new List<string>();
            Messaging.Subscribe<ConnectionLostEvent>(this, e => { lock (events) events.Add("lost"); });
            Messaging.Subscribe<ConnectionEstablishedEvent>(this, e => { lock (events) events.Add("established"); });

            device.HasConnectionEnabled = false;
            await Until(() => events.Count == 1);
            Assert.False(service.IsConnected);
            device.HasConnectionEnabled = true;
            await Until(() => events.Count == 2);

            Assert.Equal(new[] { "lost", "established" }, events);
            Assert.True(service.IsConnected);
        }

        /// <summary>
        /// Against the stand-in servers (stubs/servers/start): the SAS service and the event hub.
        /// The device's user holds an access token as the stand-in Oxygen signs it.
        /// </summary>
        [Fact]
        public async Task Tracking_StartedByItsCommand_UploadsSamplesToTheEventHub()
        {
            // Connected from the start, so tracking can upload.
            DependencyService.RegisterSingleton<IConnectivityPlatformService>(new SwitchableConnectivityPlatformService { HasConnectionEnabled = true });
            DependencyService.RegisterSingleton<IAuthenticationPlatformService>(new TokenAuthenticationPlatformService(OxygenToken("tracking-test", "aluminumsasgenerator")));
            Oxide.Init(new OAuth2Settings());
            StartApplication(CeriumSettings.DefaultSettings());
            Container.Current.Register<IConnectivityService, ConnectivityService>();
            Container.Current.Register<ILocationService>(() => new LocationService(new LocationConfig(100), new LocationTaskListener()));
            // As CeriumAppBase joins them: the listener first, then the service, created at start.
            Container.Current.RegisterOnce<ITrackingTaskListener, TrackingTaskListener>();
            Container.Current.RegisterOnce<ITrackingService, TrackingService>();
            var tracking = Container.Current.Resolve<ITrackingService>();
            var started = DateTime.UtcNow;

            Messaging.Send(new StartTrackingCommand());
            try
            {
                // Both conditions must hold: at least one upload since the start, and nothing left
                // pending.
                await Until(() => tracking.DateOfLastSuccesfulUpload > started && tracking.PacketsPendingUploadCount == 0);
            }
            finally
            {
                // Stopped even on failure so tracking does not keep running into the next test.
                Messaging.Send(new StopTrackingCommand());
            }
        }

        private static async Task Until(Func<bool> done)
        {
            // 300 polls of 100 ms give the 30 s limit.
            for (var i = 0; i < 300 && !done(); i++)
                await Task.Delay(100);
            // Checked once more after the loop, so a condition met on the last wait still passes.
            Assert.True(done(), "not within 30 s");
        }

        /// <summary>An access token for the scope, signed with the stand-in Oxygen's secret (stubs/servers/.state).</summary>
        private static string OxygenToken(string subject, string scope)
        {
            // The secret file holds base64 text. Trim drops a trailing newline that would break
            // the decode.
            var key = Convert.FromBase64String(File.ReadAllText(Path.Combine(AppHost.RepositoryRoot(), "stubs", "servers", ".state", "token-secret")).Trim());
            var unsigned = Base64Url("{\"alg\":\"HS256\",\"typ\":\"JWT\"}") + "." +
                Base64Url($"{{\"sub\":\"{subject}\",\"exp\":{DateTimeOffset.UtcNow.AddHours(1).ToUnixTimeSeconds()},\"scope\":[\"{scope}\"]}}");
            // HS256: an HMAC-SHA256 of the ASCII "header.payload", appended as a third base64url
            // segment.
            return unsigned + "." + Base64Url(HMACSHA256.HashData(key, Encoding.ASCII.GetBytes(unsigned)));
        }

        [Theory]
        [InlineData(1, false)]
        [InlineData(-1, true)]
        public void Oxide_ReadsSubjectAndExpiryFromAccessToken(int expiresInDays, bool expired)
        {
            var expiry = DateTimeOffset.UtcNow.AddDays(expiresInDays);
            var token = Jwt($"{{\"sub\":\"user-1\",\"exp\":{expiry.ToUnixTimeSeconds()}}}");
            DependencyService.RegisterSingleton<IAuthenticationPlatformService>(new TokenAuthenticationPlatformService(token));
            Oxide.Init(new OAuth2Settings());

            Assert.True(Oxide.HasValidToken()); // by definition: a token is present
            Assert.Equal("user-1", Oxide.LoggedInSubjectId);
            var readExpiry = Claims.ValueOf<DateTime>("exp");
            // exp carries whole seconds, so the read value can be up to a second off the one the
            // test made.
            Assert.Equal(expiry.LocalDateTime, readExpiry, TimeSpan.FromSeconds(1));
            Assert.Equal(expired, readExpiry < DateTime.Now);
        }

        private static string Jwt(string payload) =>
            $"{Base64Url("{\"alg\":\"none\"}")}.{Base64Url(payload)}.sig";

        private static string Base64Url(string text) => Base64Url(Encoding.UTF8.GetBytes(text));

        private static string Base64Url(byte[] bytes) =>
            Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');

        /// <summary>The head's connectivity probe on a device whose network comes and goes.</summary>
        private sealed class SwitchableConnectivityPlatformService : IConnectivityPlatformService
        {
            public bool HasConnectionEnabled { get; set; }
            public bool IsMetered => false;
            /// <summary>
            /// Reachability follows the flag, so flipping it takes effect at the next probe.
            /// </summary>
            public Task<bool> IsReachable(string url) => Task.FromResult(HasConnectionEnabled);
            public Task<bool> IsRemoteReachable(string url) => Task.FromResult(HasConnectionEnabled);
            public IEnumerable<ulong> Bandwidths => new ulong[0];
            public IEnumerable<string> ConnectionTypes => new string[0];
        }
    }
}
