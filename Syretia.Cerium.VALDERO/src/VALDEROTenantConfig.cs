/*
 * Supplies the VALDERO tenant's configuration to the Cerium base. The constructor fixes the tenant
 * identity strings and creates the release notes object once. GetMainMenuItems builds the side
 * menu, and GetActionItems reads the current user from the container to build the assist tiles and
 * a windscreen-claim workflow tile. InsureNewItem starts the insure-new-item workflow by sending a
 * message. CreateWorkflowSources points the workflow download at a storage container named after
 * the same package id, which ties the started workflows to that source. The palette and the simple
 * properties give fixed styling and settings.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Syretia.Cerium.VALDERO.Services;
using Syretia.Cerium.Common;
using Syretia.Cerium.Contracts;
using Syretia.Cerium.Contracts.Dtos;
using Syretia.Cerium.Contracts.Messages.Commands;
using Syretia.Cerium.Views.Main;
using Syretia.Samarium.Models;
using Syretia.Samarium.Resourcing;
using Syretia.Samarium.ViewModels;
using CalveTor.Nitrogen.Carbonite.Portable.ViewModels;
using Xamarin.Forms;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Nitrogen.Oxide;
using CalveTor.Nitrogen.Common.Services;
using CalveTor.Nitrogen.Carbonite.Portable.Dtos;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Carbonite.Portable.Contracts;
using CalveTor.Nitrogen.Common.Data;
using CalveTor.Nitrogen.Common.Data.Container;

namespace Syretia.Cerium.VALDERO
{
    public class VALDEROTenantConfig : CeriumTenantConfig
    {
        /// <summary>
        /// The release notes object is created in the constructor, and ReleaseNotes returns this
        /// same instance on every read.
        /// </summary>
        private readonly VALDEROReleaseNotes _releaseNotes;
        public VALDEROTenantConfig()
        {
            ClientName = "VALDERO";
            ApplicationTitle = "Northwind Cover";
            ProjectElement = "cerium";
            AndroidProductPlatformId = "0094f30c-393e-4f5d-8377-d7d7b5bc4449";
            iOSProductPlatformId = "e561e9de-5576-4696-939f-ea2704ab7f7d";

            _releaseNotes = new VALDEROReleaseNotes();
        }

        public override MainMenuItemCollection GetMainMenuItems()
        {
            var items = new MainMenuItemCollection();

            items.Add<HomeView>(SyretiaResources.Imaging.HomeIcon, "Home");
            items.Add<ProfileView>(SyretiaResources.Imaging.ProfileIcon, "Profile");
            items.Add<AgreementView>(SyretiaResources.Imaging.AgreementIcon, "T&Cs");
            items.Add<UploadView>(SyretiaResources.Imaging.UploadsIcon, "Uploads");
            // Items appear in the order they are added: Home, Profile, T&Cs, Uploads, then
            // whatever the base helper adds here.
            AddInsureNewItem(items);

            // The Exit entry exists only on Android. On other platforms the menu ends at Insure New
            // Item.
            if (Device.RuntimePlatform == "Android")
            {
                // The prompt runs ExitApp only through the confirmation dialog built here.
                items.Add(
                    SyretiaResources.Imaging.MainMenuLogoutIcon, "Exit",
                    new ActionPrompt("Exit", "Are you sure you want to exit?", true, ExitApp));
            }
            
            return items;
        }

        public override List<ViewableActionItem> GetActionItems()
        {
            var items = new List<ViewableActionItem>();
            // The service and user are resolved on every call, so the tiles always reflect the
            // user at the time of the call.
            var userManagementService = Container.Current.Resolve<IUserManagementService>();
            var user = userManagementService.GetUser();

            // If the user has no policy, or the policy has no enabled services, an empty list is
            // returned, and the windscreen tile below is skipped as well.
            if (user.Policy?.EnabledServices == null)
                return items;

            var vehicles = user.Policy.Vehicles;

            // Each GetActionableItem result is null-checked, so the assist tiles keep a fixed
            // order (Accident, Roadside, Medical, Home, Drive) with null results dropped.
            var accidentAssistItem = this.GetActionableItem(
                SyretiaResources.Imaging.AssistAccident, "Accident Assist", ServiceType.Accident, user.Policy.EnabledServices, vehicles);
            if (accidentAssistItem != null)
                items.Add(accidentAssistItem);

            var roadsideAssistItem = this.GetActionableItem(
                SyretiaResources.Imaging.AssistRoadside, "Roadside Assist", ServiceType.Roadside, user.Policy.EnabledServices, vehicles);
            if (roadsideAssistItem != null)
                items.Add(roadsideAssistItem);

            var medicalAssistItem = this.GetActionableItem(
                SyretiaResources.Imaging.AssistMedical, "Medical Assist", ServiceType.Medical, user.Policy.EnabledServices, vehicles);
            if (medicalAssistItem != null)
                items.Add(medicalAssistItem);

            var homeAssistItem = this.GetActionableItem(
                SyretiaResources.Imaging.AssistHome, "Home Assist", ServiceType.Home, user.Policy.EnabledServices, vehicles);
            if (homeAssistItem != null)
                items.Add(homeAssistItem);

            // Drive Assist is the only tile that passes the extra true argument.
            var driveAssistItem = this.GetActionableItem(
                SyretiaResources.Imaging.AssistDrive, "Drive Assist", ServiceType.DriveAssist, user.Policy.EnabledServices, vehicles, true);

            if (driveAssistItem != null)
                items.Add(driveAssistItem);

                // The windscreen-claim tile is added without a null check, last in the list,
                // whenever the early return above was not taken.
                items.Add(
                    GetWorkflowActionItem(SyretiaResources.Imaging.AssistWindscreen, VALDEROCarbonConstants.VALDEROCarbonPackageId, VALDEROCarbonConstants.VALDEROWindscreenWorkflow, 
                    ServiceType.Claims, vehicles));
            return items;
        }

        protected override void InsureNewItem()
        {
            try
            {
                // A null user makes the later user.Id access throw, and the catch block turns that
                // into an alert.
                var userManagementService = Container.Current.Resolve<IUserManagementService>();
                var user = userManagementService.GetUser();

                var carbonModelService = Container.Current.Resolve<ICarbonModelService>();
                var startableWorkflowViewModel = carbonModelService.GetStartableWorkflowViewModel(
                    VALDEROCarbonConstants.VALDEROInsureNewItemWorkflow, VALDEROCarbonConstants.VALDEROCarbonPackageId);

                // A new link id is generated on every call, so each start of the workflow receives
                // a distinct PhysicalDevicePersonLinkId.
                var input = new Dictionary<string, object>()
                {
                    {"PhysicalDevicePersonLinkId",Guid.NewGuid()},
                    {"UserLoginId",user.Id},
                    {"CeriumUserProfileId",user.ProfileId},

                };

                // ForceNewInstance is set and no vehicle selection is required. The service type
                // is NotSet because this item is not tied to any ServiceType.
                var workflowActionItem = new WorkflowActionItem()
                {
                    ForceNewInstance = true,
                    CarbonPackageId = VALDEROCarbonConstants.VALDEROCarbonPackageId,
                    WorkflowName = VALDEROCarbonConstants.VALDEROInsureNewItemWorkflow,
                    RequiresVehicleSelection = false,
                    ServiceType = ServiceType.NotSet,                   
                    InputParameter = input
                };

                // The workflow is started by a message rather than a direct call, and the second
                // command argument is null.
                Messaging.Send(new InvokeWorkFlowItemCommand(workflowActionItem,  null));       
            }
            catch (Exception ex)
            {
                // Any exception from resolving services, building the input or sending the command
                // is shown to the user as an alert with the exception's message.
                Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Insure New Item", ex.Message, "Ok");
            }
        }

        public override IEnumerable<WorkflowSource> CreateWorkflowSources()
        {
            List<WorkflowSource> sources = new List<WorkflowSource>();

            // The same package id becomes the blob container name in
            // AddDefaultOnlineWorkflowSource, matching the package id passed when workflows are
            // started.
            Guid tenantCarbonPackageId = VALDEROCarbonConstants.VALDEROCarbonPackageId;
            AddDefaultOnlineWorkflowSource(sources, tenantCarbonPackageId);

            return sources;
        }

        public override CarbonStylingPalette GetCarbonStylingPalette()
        {
            // Titles and buttons share one dark RGB colour, while the separator takes the tenant
            // yellow from the styling service.
            return  new CarbonStylingPalette
            {
                PageTitleBackgroundColor = Color.FromRgb(63, 71, 84),
                PageTitleForegroundColor = Color.White,
                HeaderBackgroundColor = Color.FromRgb(110, 113, 119),
                HeaderForegroundColor = Color.White,
                ButtonBackgroundColor = Color.FromRgb(63, 71, 84),
                ButtonForegroundColor = Color.White,
                ControlBackgroundColor = Color.White,
                ControlForegroundColor = Color.Black,
                SeparatorColor = VALDEROStylingResourceService.VALDEROYellow,
                WorkflowBackgroundColor = Color.FromRgb(239, 239, 239),
                OuterWorkflowBackgroundColor = Color.White
            };
        }

        /// <summary>
        /// Adds one online source: the package's container, under the fixed file name.
        /// </summary>
        private static void AddDefaultOnlineWorkflowSource(List<WorkflowSource> workflowSources, Guid modelId)
            => workflowSources.Add(new WorkflowSource()
            {
                SourceType = WorkflowSourceType.Online,
                FileName = "CeriumBranerex.0.3.2.carbon",                
                HeliumServiceUrl = CalveTorInfrastructure.HeliumClientUrl,
                BlobStoreSasTokenConfigurationProvider = new CalveTor.Nitrogen.Carbonite.Portable.TransferClient.BlobStoreSasTokenConfiguration()
                {
                    TokenGenerationClientUrl = new Uri(CalveTorInfrastructure.TokenGenerationClientUrl),
                    StorageAccountName = CalveTorInfrastructure.CarbonDownloadBlobStorageAccountName,
                    ContainerName = modelId.ToString()
                }
            });

        /// <summary>
        /// Navigation animation is always enabled for this tenant.
        /// </summary>
        public override bool EnableAnimationOnNavigation
        {
            get { return true; }
        }

        public override ReleaseNotesBase ReleaseNotes
        {
            get { return _releaseNotes; }
        }

        /// <summary>
        /// The call-centre number is a fixed string returned on every read.
        /// </summary>
        public override string CallCentreNumber
        {
            get { return "0800 555 0100"; }
        }
    }
}
