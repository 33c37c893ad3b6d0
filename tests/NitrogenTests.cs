using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Contracts.Messages.Events;
using CalveTor.Nitrogen.Common.Data;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Data.Oxide;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Nitrogen.Common.Services;
using CalveTor.Nitrogen.Oxide;
using CalveTor.Nitrogen.Sqlite.Common;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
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
            Forms.Init(null, null);
            SimpleIoc.Default.Reset();
            Messenger.Reset();
            Container.Current.Register<IFileService>(() => new InMemoryFileService());
            Container.Current.Register<IDatabaseService, DatabaseService>();
            Container.Current.Register<IWebDownloader, HttpWebDownloader>();
            DependencyService.RegisterSingleton<IDatabasePlatformService>(new TempDatabasePlatformService(_folder));
            DependencyService.Register<IApplicationPlatformService, FixedVersionPlatformService>();
            CalveTorInfrastructure.HeliumHostUrlConfigurable = _helium.Url;
        }

        public void Dispose()
        {
            _helium.Dispose();
            Messenger.Reset();
            SimpleIoc.Default.Reset();
            try { Directory.Delete(_folder, true); } catch (IOException) { }
        }

        /// <summary>The start-up order of the heads: settings blob, framework services, tenant.</summary>
        private static void StartApplication()
        {
            var defaults = new TestSettings { OxygenUrl = "https://oxygen.example" };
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
            await service.RefreshApplicationUsablityState().WaitAsync(TimeSpan.FromSeconds(30));

            Assert.Equal(new[] { expected }, outcomes);
            Assert.Equal(expected.StartsWith("usable"), service.IsApplicationUsable);
        }

        [Fact]
        public async Task SettingsBlobUpdate_SendsOneChangedEventPerChangedSetting()
        {
            var changed = new TestSettings { OxygenUrl = "https://oxygen2.example", LoggerSendTimeoutInSeconds = 99 };
            _helium.ServeVersion(TestSettings.BlobId.ToString(), "2.0.0", "0.0.0", _helium.Url + "/settings");
            _helium.Serve("/settings", changed.GetVersionedBlob().Blob);
            StartApplication();
            var settings = ApplicationInformation.Current.ApplicationSettings;
            var names = new List<string>();
            Messaging.Subscribe<ApplicationSettingChangedEvent>(this, e => names.Add(e.PropertyName));

            await Container.Current.Resolve<IVersionedBlobService>().RefreshVersionedBlob(TestSettings.BlobId).WaitAsync(TimeSpan.FromSeconds(30));

            Assert.Equal(new[] { "OxygenUrl", "LoggerSendTimeoutInSeconds" }, names);
            Assert.Equal(("https://oxygen2.example", 99), (settings.OxygenUrl, settings.LoggerSendTimeoutInSeconds));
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
            Assert.Equal(expiry.LocalDateTime, readExpiry, TimeSpan.FromSeconds(1));
            Assert.Equal(expired, readExpiry < DateTime.Now);
        }

        private static string Jwt(string payload) =>
            $"{Base64Url("{\"alg\":\"none\"}")}.{Base64Url(payload)}.sig";

        private static string Base64Url(string text) =>
            Convert.ToBase64String(Encoding.UTF8.GetBytes(text)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
    }
}
