using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Data;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.Services;

namespace CalveTor.Nitrogen.Common
{
    /// <summary>
    /// Registers the framework's services. A head calls UpdateHeliumSettings and Init before its
    /// tenant registers the application information, and then loads the application.
    /// </summary>
    public static class CompositionRoot
    {
        /// <summary>
        /// Stores the application's default settings as the settings blob, unless a blob of these
        /// settings is stored already (a later refresh from Helium replaces it).
        /// </summary>
        public static void UpdateHeliumSettings(ApplicationSettings defaultSettings)
        {
            Container.Current.RegisterOnce<IVersionedBlobService, VersionedBlobService>();
            var versionedBlobService = Container.Current.Resolve<IVersionedBlobService>();
            if (!versionedBlobService.HasStoredVerionedBlob(defaultSettings.Id))
            {
                versionedBlobService.InsertDefaultVersionedBlob(defaultSettings.GetVersionedBlob());
            }
        }

        /// <summary>
        /// Registers the services that the framework resolves; the Helium client is made for the
        /// hosts as they are set now.
        /// </summary>
        public static void Init()
        {
            Container.Current.RegisterOnce<IVersionedBlobService, VersionedBlobService>();
            Container.Current.Resolve<IVersionedBlobService>().ReCreateHeliumClient(CalveTorInfrastructure.HeliumClientUrl);
            Container.Current.RegisterOnce<IApplicationService, ApplicationService>();
            Container.Current.RegisterOnce<IBarcodeService, BarcodeService>();
            Container.Current.RegisterOnce<IPotassiumBatchLoggerClient, PotassiumBatchLoggerClient>();
        }

        /// <summary>
        /// Registers the application information of the tenant; it is made on first use, with the
        /// settings stored under the default settings' id and the installed version.
        /// </summary>
        public static void RegisterApplicationInformation(TenantConfig tenantConfig, ApplicationState applicationState, ApplicationSettings defaultSettings)
        {
            ApplicationInformation.Register(() => new ApplicationInformation(
                tenantConfig,
                applicationState,
                defaultSettings.Id,
                Container.Current.Resolve<IApplicationService>().GetVersionNumber()));
        }
    }
}
