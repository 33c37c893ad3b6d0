/*
 * Returns fixed version data from code instead of contacting a server. GetVersion picks one of six
 * canned AppVersionStatusData scenarios: latest, optional update or update required, each with an
 * info expiry either one month ahead or one month past. Both public methods call GetVersion with
 * its default option 1. RefreshApplicationStateVersionDataFromServer waits two seconds before
 * storing the result, while LoadApplicationStateVersionDataFromFile stores it at once. Each writes
 * to ApplicationInformation.Current.ApplicationState.VersionData, wrapped in
 * ApplicationVersionData with version 1.1.1.
 */
using System;
using System.Threading.Tasks;
using CalveTor.Helium.Contracts;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using Xamarin.Forms;

namespace CalveTor.Silicon.Common.Services
{
    public class SiliconMockVersionCheckingService : IVersionCheckingService
    {
        /// <summary>
        /// Waits two seconds before building the result, so callers see an asynchronous delay like
        /// a remote call and must await it.
        /// </summary>
        private async Task<ApplicationVersionData> GetServerVersion()
        {
            await Task.Delay(TimeSpan.FromSeconds(2));
            return new ApplicationVersionData(GetVersion(), new Version("1.1.1"));
        }

        /// <summary>
        /// Options 4 to 6 mirror 1 to 3 with InfoExpiryDate in the past. Any other value, including
        /// 0 or a negative, falls back to CurrentVersion, the same result as option 1.
        /// </summary>
        private AppVersionStatusData GetVersion(int option = 1)
        {
            switch (option)
            {
                case 1:
                    return CurrentVersion();
                case 2:
                    return OptionalUpdateVersion();
                case 3:
                    return UpdateRequiredVersion();
                // Expired data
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
        /// Minimum, latest and recommended are all 1.0.0, and the data expires a month from now.
        /// Guid.Parse throws if ProductPlatformId is null or not a GUID, and the same applies in
        /// every scenario.
        /// </summary>
        private AppVersionStatusData CurrentVersion()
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
        /// Only latest and recommended move to 2.0.0. Minimum stays 1.0.0, so 1.0.0 is still
        /// allowed and the update is optional.
        /// </summary>
        private AppVersionStatusData OptionalUpdateVersion()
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
        /// Raising the minimum to 2.0.0 is what marks this scenario as UpdateRequired.
        /// </summary>
        private AppVersionStatusData UpdateRequiredVersion()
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


        /// <summary>
        /// Identical to CurrentVersion except that InfoExpiryDate is one month before now. The next
        /// two methods apply the same shift to their counterparts.
        /// </summary>
        private AppVersionStatusData CurrentExpiredVersion()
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

        private AppVersionStatusData OptionalUpdateExpiredVersion()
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

        private AppVersionStatusData UpdateRequiredExpiredVersion()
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
        /// Awaits the delayed result and overwrites the shared application state only when it is
        /// non-null.
        /// </summary>
        public async Task RefreshApplicationStateVersionDataFromServer()
        {
            var serverVersion = await GetServerVersion();
            if (serverVersion != null)
                ApplicationInformation.Current.ApplicationState.VersionData = serverVersion;
        }

        /// <summary>
        /// Reads no file. It builds the option-1 scenario synchronously, and a null result clears
        /// VersionData rather than leaving the previous value in place.
        /// </summary>
        public void LoadApplicationStateVersionDataFromFile()
        {
            var fileVersion = GetVersion();

            if (fileVersion != null)
                ApplicationInformation.Current.ApplicationState.VersionData = new ApplicationVersionData(fileVersion, new Version("1.1.1"));
            else
                ApplicationInformation.Current.ApplicationState.VersionData = null;
        }

        /// <summary>
        /// Device.OnPlatform takes the iOS, Android and Windows Phone values in that order, so only
        /// Windows Phone gets a store link. The field initializer runs before any method reads it.
        /// </summary>
        private readonly string _storeUrl = Device.OnPlatform(String.Empty, string.Empty, "https://appstorage.example/silicon-windows-app-staging/1.7.1.xap");
        public string HeliumClientUrl { get; set; }
    }
}
