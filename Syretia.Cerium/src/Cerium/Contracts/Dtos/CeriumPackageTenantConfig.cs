using System;
using System.Collections.Generic;
using Syretia.Cerium.Common;
using Syretia.Samarium.Resourcing;
using Syretia.Samarium.ViewModels;
using CalveTor.Nitrogen.Carbonite.Portable.Dtos;
using CalveTor.Nitrogen.Carbonite.Portable.TransferClient;
using CalveTor.Nitrogen.Carbonite.Portable.ViewModels;
using CalveTor.Nitrogen.Common.Data;
using CalveTor.Nitrogen.Common.Data.Container;
using Xamarin.Forms;

namespace Syretia.Cerium.Contracts.Dtos
{
    /// <summary>
    /// A tenant set up as the other Cerium tenants are, with nothing of its own beyond its names and
    /// release notes: the action items of the policy's enabled services and the windscreen claim,
    /// from the shared CeriumBranerex package. No title or call centre number of its own is known,
    /// so the title is the client name and there is no number.
    /// </summary>
    public abstract class CeriumPackageTenantConfig : CeriumTenantConfig
    {
        private const string WindscreenWorkflow = "WindscreenClaim";
        /// <summary>
        /// This id names the blob container the package is downloaded from and is also given to the
        /// windscreen item, so both point at the same package.
        /// </summary>
        private static readonly Guid CarbonPackageId = Guid.Parse("dbf8fb3f-655f-008c-4ce4-70a6cb863e7e");

        protected CeriumPackageTenantConfig(string clientName)
        {
            ClientName = clientName;
            // No title of its own is known, so the client name is shown as the title.
            ApplicationTitle = clientName;
            ProjectElement = "cerium";
            AndroidProductPlatformId = "YOUR_ANDROID_PRODUCT_PLATFORM_ID";
            iOSProductPlatformId = "YOUR_IOS_PRODUCT_PLATFORM_ID";
        }

        public override List<ViewableActionItem> GetActionItems()
        {
            var items = new List<ViewableActionItem>();
            var user = Container.Current.Resolve<IUserManagementService>().GetUser();

            // With no policy or no enabled services the list is empty. Even the windscreen claim
            // is not offered, because this return comes before it is added.
            if (user.Policy?.EnabledServices == null)
                return items;

            var services = user.Policy.EnabledServices;
            var vehicles = user.Policy.Vehicles;

            items.Add(GetActionableItem(SyretiaResources.Imaging.AssistAccident, "Accident Assist", ServiceType.Accident, services, vehicles));
            items.Add(GetActionableItem(SyretiaResources.Imaging.AssistRoadside, "Roadside Assist", ServiceType.Roadside, services, vehicles));
            items.Add(GetActionableItem(SyretiaResources.Imaging.AssistMedical, "Medical Assist", ServiceType.Medical, services, vehicles));
            items.Add(GetActionableItem(SyretiaResources.Imaging.AssistHome, "Home Assist", ServiceType.Home, services, vehicles));
            // Only the drive assist item passes forceNewInstance.
            items.Add(GetActionableItem(SyretiaResources.Imaging.AssistDrive, "Drive Assist", ServiceType.DriveAssist, services, vehicles, forceNewInstance: true));
            // Assist items that came back null are dropped. The rest keep this order: accident,
            // roadside, medical, home, drive.
            items.RemoveAll(i => i == null);

            // The windscreen claim is added after the null entries are removed, so it always comes
            // last in the list.
            items.Add(GetWorkflowActionItem(SyretiaResources.Imaging.AssistWindscreen, CarbonPackageId, WindscreenWorkflow, ServiceType.Claims, vehicles));
            return items;
        }

        public override IEnumerable<WorkflowSource> CreateWorkflowSources()
        {
            return new List<WorkflowSource>
            {
                new WorkflowSource
                {
                    // An online source: the package file is fetched from blob storage through a
                    // SAS token, from the container named by the package id.
                    SourceType = WorkflowSourceType.Online,
                    FileName = "CeriumBranerex.0.3.2.carbon",
                    HeliumServiceUrl = CalveTorInfrastructure.HeliumClientUrl,
                    BlobStoreSasTokenConfigurationProvider = new BlobStoreSasTokenConfiguration
                    {
                        TokenGenerationClientUrl = new Uri(CalveTorInfrastructure.TokenGenerationClientUrl),
                        StorageAccountName = CalveTorInfrastructure.CarbonDownloadBlobStorageAccountName,
                        ContainerName = CarbonPackageId.ToString()
                    }
                }
            };
        }

        public override CarbonStylingPalette GetCarbonStylingPalette()
        {
            return new CarbonStylingPalette
            {
                PageTitleBackgroundColor = Color.FromRgb(63, 71, 84),
                PageTitleForegroundColor = Color.White,
                HeaderBackgroundColor = Color.FromRgb(110, 113, 119),
                HeaderForegroundColor = Color.White,
                ButtonBackgroundColor = Color.FromRgb(63, 71, 84),
                ButtonForegroundColor = Color.White,
                ControlBackgroundColor = Color.White,
                ControlForegroundColor = Color.Black,
                WorkflowBackgroundColor = Color.FromRgb(239, 239, 239),
                OuterWorkflowBackgroundColor = Color.White
            };
        }

        public override bool EnableAnimationOnNavigation => true;

        /// <summary>
        /// No call centre number is known for these tenants.
        /// </summary>
        public override string CallCentreNumber => null;
    }
}
