using System;
using System.Threading.Tasks;
using CalveTor.Helium.Client;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Data;
using CalveTor.Nitrogen.Common.Diagnostic;

namespace CalveTor.Nitrogen.Common.Services
{
    /// <summary>
    /// Asks Helium for the version status of the installed application and keeps the answer in
    /// the application state and in a file, so the next start has it before the server answers.
    /// </summary>
    public class VersionCheckingService : IVersionCheckingService
    {
        private const string VersionDataFileName = "ApplicationVersionData.dat";

        public string HeliumClientUrl { get; set; }

        /// <summary>
        /// An unreachable server or a refused answer leaves the stored version data as it was.
        /// </summary>
        public async Task RefreshApplicationStateVersionDataFromServer()
        {
            try
            {
                var applicationInformation = ApplicationInformation.Current;
                var client = new HeliumClient(HeliumClientUrl ?? CalveTorInfrastructure.HeliumClientUrl);
                var result = await client.GetVersionStatus(Guid.Parse(applicationInformation.ProductPlatformId), applicationInformation.ApplicationVersion).ConfigureAwait(false);
                if (!result.IsSuccessful)
                {
                    Logger.LogWarning($"Version check failed: {result.Status}");
                    return;
                }

                var versionData = new ApplicationVersionData(result.AppVersionStatus, applicationInformation.ApplicationVersion);
                applicationInformation.ApplicationState.VersionData = versionData;
                new LocalItemDataStore<ApplicationVersionData>(VersionDataFileName).SetItem(versionData);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        public void LoadApplicationStateVersionDataFromFile()
        {
            var store = new LocalItemDataStore<ApplicationVersionData>(VersionDataFileName);
            ApplicationInformation.Current.ApplicationState.VersionData = store.Load();
        }
    }
}
