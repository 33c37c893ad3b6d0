/*
 * Defines the Syretia tenant: the constructor fixes the names, the per-platform product IDs and
 * the release notes, and TenantCompositionRoot.Init registers this configuration with a new
 * application state and the default settings. CreateWorkflowSources reads the logged-in user from
 * the container, gathers the carbon package IDs of all of that user's stockyards, removes
 * duplicates, and builds one online workflow source per remaining ID. The workflow sources
 * therefore depend on a user being logged in at the time of the call.
 */
using System.Collections.Generic;
using System.Linq;
using CalveTor.Nitrogen.Carbonite.Portable;
using CalveTor.Nitrogen.Carbonite.Portable.ViewModels;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Data;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Silicon.Common;
using CalveTor.Silicon.Common.Contracts;
using CalveTor.Silicon.Common.Contracts.Dtos;
using Xamarin.Forms;
namespace Syretia.Silicon.Fleet
{
    public class SyretiaAppConfig : SiliconTenantConfig
    {
        public const string XamarinInsightApiKey = "XAMARIN_INSIGHTS_API_KEY";
        public SyretiaAppConfig()
        {
            ClientName = "Syretia";
            ApplicationTitle = "Syretia Fleet";
            ProjectElement = "silicon";
            AndroidProductPlatformId = "571aac7c-91de-465e-baed-d0c031ec119c";
            iOSProductPlatformId = "69963bc4-ae75-4118-8d07-8a9188a71588";
            // ReleaseNotes returns this one instance, so it is built only once for each
            // configuration object.
            _releaseNotes = new SyretiaReleaseNotes();
        }
        public override IEnumerable<WorkflowSource> CreateWorkflowSources()
        {
            var res = new List<WorkflowSource>();
            // IUserManagementService has to be registered in Container.Current before this method
            // runs.
            var userManagementService = Container.Current.Resolve<IUserManagementService>();
            var stockyards = userManagementService.GetLoggedInUser()?.Stockyards;
            // If no user is logged in, or the user has no stockyards, the result is an empty list
            // rather than null.
            if (stockyards == null) 
                return res;
            // For example, stockyards with packages {A, B} and {B, C} produce A, B and C, which
            // gives three workflow sources.
            var carbonPackageIds = GetDistinctPackageIds(stockyards);
            foreach (var carbonPackageId in carbonPackageIds)
                AddOnlineWorkflowSource(res, carbonPackageId.ToString());
            return res;
        }
        private static IEnumerable<System.Guid> GetDistinctPackageIds(List<Stockyard> stockyards)
        {
            var carbonPackageIds = new List<System.Guid>();
            foreach (var stockyard in stockyards)
            {
                var packageIds = stockyard.GetAllCarbonPackageIds();
                // Stockyards that report a null ID list are skipped rather than failing AddRange.
                if (packageIds != null)
                    carbonPackageIds.AddRange(packageIds);
            }
            // Distinct is deferred, so duplicates are removed while the caller's foreach runs, and
            // each Guid appears once.
            var distinctIds = carbonPackageIds.Distinct();
            return distinctIds;
        }
        /// <summary>
        /// OnPlatform arguments are iOS, Android and Windows Phone, so the storefront is disabled
        /// only on iOS.
        /// </summary>
        public override bool CanOpenStorefront() => Device.OnPlatform(false, true, true);
        public override bool EnableAnimationOnNavigation => true;
        public override ReleaseNotesBase ReleaseNotes => _releaseNotes;
        private readonly SyretiaReleaseNotes _releaseNotes;
        /// <summary>
        /// The package ID string becomes the blob container name, so each package downloads from
        /// its own container in the shared storage account.
        /// </summary>
        private static void AddOnlineWorkflowSource(List<WorkflowSource> workflowSources, string carbonPackageId)
        {
            workflowSources.Add(new WorkflowSource
            {
                HeliumServiceUrl = CalveTorInfrastructure.HeliumClientUrl,
                SourceType = WorkflowSourceType.Online,
                BlobStoreSasTokenConfigurationProvider = new CalveTor.Nitrogen.Carbonite.Portable.TransferClient.BlobStoreSasTokenConfiguration()
                {
                    TokenGenerationClientUrl = new System.Uri(CalveTorInfrastructure.TokenGenerationClientUrl),
                    StorageAccountName = CalveTorInfrastructure.CarbonDownloadBlobStorageAccountName,
                    ContainerName = carbonPackageId
                }
            });
        }
    }
    public class SyretiaReleaseNotes : ReleaseNotesBase
    {
        public SyretiaReleaseNotes()
        {
            // The list holds a single entry, the 1.0.0 notes.
            ReleaseNotes = new List<ReleaseNote>
            {
                Version_1_0_0()
            };
        }
        private static ReleaseNote Version_1_0_0()
        {
            // Version 1.0.0 has exactly one item, marked as a new feature.
            return new ReleaseNote(new System.Version(1, 0, 0), new List<ReleaseNoteItem>
            {
                new ReleaseNoteItem("First version of brand new Fleet App.", ReleaseNoteItemType.NewFeature, true, true, true),
            });
        }
    }
    public static class TenantCompositionRoot
    {
        /// <summary>
        /// Each call registers a new config, a new application state and the default settings.
        /// </summary>
        public static void Init()
        {
            CompositionRoot.RegisterApplicationInformation(new SyretiaAppConfig(),
                new SiliconApplicationState(), SiliconSettings.DefaultSettings());
        }
    }
}
