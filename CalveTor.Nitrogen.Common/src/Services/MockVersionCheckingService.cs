using System;
using System.Threading.Tasks;
using CalveTor.Helium.Contracts;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Common.Services
{
    public class MockVersionCheckingService : IVersionCheckingService
    {
        /// <summary>
        /// Evaluated through the static helper when each instance is constructed, so the platform
        /// is read then and never re-read.
        /// </summary>
        readonly string _storeUrl = GetValueForPlatform();

        static string GetValueForPlatform()
        {
            // Platforms other than the two named cases get the literal text "Unknown" as their
            // store URL.
            switch (Device.RuntimePlatform)
            {
                case (Device.iOS):
                    return string.Empty;
                case Device.Android:
                    return "https://play.google.com/store/apps/details?id=com.calvetor.neon.provider.syretia";
                default:
                    return "Unknown";
            }
        }

        public MockVersionCheckingService()
        {
        }

        /// <summary>
        /// Simulates server latency with a fixed two-second delay. It then returns option 3, the
        /// required-update case, paired with version 1.0.0.
        /// </summary>
        async Task<ApplicationVersionData> GetServerVersion()
        {

            await Task.Delay(TimeSpan.FromSeconds(2));
            var response = new ApplicationVersionData(GetVersion(3), new Version(1, 0, 0));
            return response;
        }

        public string HeliumClientUrl { get; set; }

        /// <summary>
        /// Option values: 1 current, 2 optional update, 3 update required, 4 to 6 the same three
        /// with an expired info date. Any other value, such as 0 or 7, falls back to the
        /// current-version case.
        /// </summary>
        protected AppVersionStatusData GetVersion(int option = 1)
        {
            switch (option)
            {
                case 1:
                    return CurrentVersion();
                case 2:
                    return OptionalUpdateVersion();
                case 3:
                    return UpdateRequiredVersion();
                case 4:
                    return CurrentExpiredVersion();
                case 5:
                    return OptionalUpdateExpiredVersion();

                case 6:
                    return UpdateRequiredExpiredVersion();
                default:
                    return CurrentVersion();
            }
        }

         /// <summary>
         /// The minimum, latest and recommended versions are all 1.0.0 and the info date is valid
         /// for a month. It is reported as the latest version.
         /// </summary>
         AppVersionStatusData CurrentVersion()
        {

                        return new AppVersionStatusData
            {
                MinimumVersion = new Version(1, 0, 0),
                LatestVersion = new Version(1, 0, 0),
                RecommendedVersion = new Version(1, 0, 0),
                ProductPlatformId = Guid.Parse(ApplicationInformation.Current.ProductPlatformId),
                InfoExpiryDate = DateTime.Now.AddMonths(1),
                StoreUrl = _storeUrl,
                VersionStatus = VersionStatus.LatestVersion
            };

        }


         /// <summary>
         /// The minimum stays at 1.0.0 while the latest and recommended versions are 2.0.0, so a
         /// 1.x client may update but need not.
         /// </summary>
         AppVersionStatusData OptionalUpdateVersion()
        {
            return new AppVersionStatusData
            {
                MinimumVersion = new Version(1, 0, 0),
                LatestVersion = new Version(2, 0, 0),
                RecommendedVersion = new Version(2, 0, 0),
            ProductPlatformId = Guid.Parse(ApplicationInformation.Current.ProductPlatformId),
                InfoExpiryDate = DateTime.Now.AddMonths(1),
                StoreUrl = _storeUrl,
                VersionStatus = VersionStatus.UpdateAvailable
            };

        }

        /// <summary>
        /// Raising the minimum to 2.0.0 is what turns this case into a forced update for 1.x
        /// clients.
        /// </summary>
        AppVersionStatusData UpdateRequiredVersion()
        {
            return new AppVersionStatusData
            {
                MinimumVersion = new Version(2, 0, 0),
                LatestVersion = new Version(2, 0, 0),
                RecommendedVersion = new Version(2, 0, 0),
                ProductPlatformId = Guid.Parse(ApplicationInformation.Current.ProductPlatformId),
                InfoExpiryDate = DateTime.Now.AddMonths(1),
                StoreUrl = _storeUrl,
                VersionStatus = VersionStatus.UpdateRequired
            };
        }

        AppVersionStatusData CurrentExpiredVersion()
        {
            return new AppVersionStatusData
            {
                MinimumVersion = new Version(1, 0, 0),
                LatestVersion = new Version(1, 0, 0),
                RecommendedVersion = new Version(1, 0, 0),
                ProductPlatformId = Guid.Parse(ApplicationInformation.Current.ProductPlatformId),
                InfoExpiryDate = DateTime.Now.AddMonths(-1),
                StoreUrl = _storeUrl,
                VersionStatus = VersionStatus.LatestVersion
            };
        }


        AppVersionStatusData OptionalUpdateExpiredVersion()
        {
            return new AppVersionStatusData
            {
                MinimumVersion = new Version(1, 0, 0),
                LatestVersion = new Version(2, 0, 0),
                RecommendedVersion = new Version(2, 0, 0),
                ProductPlatformId = Guid.Parse(ApplicationInformation.Current.ProductPlatformId),
                InfoExpiryDate = DateTime.Now.AddMonths(-1),
                StoreUrl = _storeUrl,
                VersionStatus = VersionStatus.UpdateAvailable
            };

        }

        AppVersionStatusData UpdateRequiredExpiredVersion()
        {
            return new AppVersionStatusData
            {
                MinimumVersion = new Version(2, 0, 0),
                LatestVersion = new Version(2, 0, 0),
                RecommendedVersion = new Version(2, 0, 0),
                ProductPlatformId = Guid.Parse(ApplicationInformation.Current.ProductPlatformId),
                InfoExpiryDate = DateTime.Now.AddMonths(-1),
                StoreUrl = _storeUrl,
                VersionStatus = VersionStatus.UpdateRequired
            };
        }


        /// <summary>
        /// Any exception, such as a bad ProductPlatformId GUID, is swallowed, and the existing
        /// VersionData is left unchanged.
        /// </summary>
        public async Task RefreshApplicationStateVersionDataFromServer()
        {
            try
            {
                var result = await GetServerVersion();

                if (result != null)
                {
                    ApplicationInformation.Current.ApplicationState.VersionData = result;
                }

            }
            catch (Exception)
            {

            }
        }

        public void LoadApplicationStateVersionDataFromFile()
        {
            // Uses the default option 1, so the loaded state is always the current-version
            // scenario.
            var mockVersion = GetVersion();

            if (mockVersion != null)
            {
                // Here the version passed alongside the status is the scenario's own minimum
                // version, rather than the fixed 1.0.0 that the refresh path uses.
                ApplicationInformation.Current.ApplicationState.VersionData = new ApplicationVersionData(mockVersion, mockVersion.MinimumVersion);
            }
            else
            {
                ApplicationInformation.Current.ApplicationState.VersionData = null;
            }
        }
    }


}
