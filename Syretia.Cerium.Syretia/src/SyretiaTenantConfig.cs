/*
 * Sets up the Syretia tenant on top of CeriumTenantConfig. The constructor fixes the tenant's
 * identity strings and creates the release notes. The overrides add a History entry to the shared
 * menu and build the home action items from the current user's policy services, ending with a
 * windscreen claim workflow. They also start the insure-new-item workflow by sending a message and
 * declare a single online workflow source. Both workflows live in the package identified by
 * SyretiaCarbonConstants.SyretiaCarbonPackageId, and that id also names the blob container the
 * workflow source downloads from. GetCarbonStylingPalette supplies the claim-flow colours.
 */
#region

using Syretia.Cerium.Common;
using Syretia.Cerium.Contracts;
using Syretia.Cerium.Contracts.Dtos;
using Syretia.Cerium.Contracts.Messages.Commands;
using Syretia.Cerium.Syretia.Services;
using Syretia.Cerium.Syretia.Views;
using Syretia.Samarium.Controls;
using Syretia.Samarium.Resourcing;
using Syretia.Samarium.ViewModels;
using CalveTor.Nitrogen.Carbonite.Portable.Contracts;
using CalveTor.Nitrogen.Carbonite.Portable.Dtos;
using CalveTor.Nitrogen.Carbonite.Portable.ViewModels;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Data;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Helpers;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

#endregion

namespace Syretia.Cerium.Syretia
{
    /// <summary>
    /// Tenant settings for Syretia: identity, home menu, insure-new-item flow, and claim workflow
    /// sources and colours.
    /// </summary>
    public class SyretiaTenantConfig : CeriumTenantConfig
    {
        #region Fields

        /// <summary>
        /// Created once in the constructor and returned by ReleaseNotes, so every read gets the
        /// same instance.
        /// </summary>
        private readonly SyretiaReleaseNotes _releaseNotes;

        #endregion

        #region Constructors

        public SyretiaTenantConfig()
        {
            // Display name and title of the tenant; the two platform ids below are separate values
            // for Android and iOS.
            ClientName = "Syretia";
            ApplicationTitle = "Syretia Assist";
            ProjectElement = "cerium";
            AndroidProductPlatformId = "42f01e32-3908-4841-898f-ae97b0e79422";
            iOSProductPlatformId = "3B16822C-2789-42EC-B02D-5CFCFDB43F12";
            _releaseNotes = new SyretiaReleaseNotes();
        }
#endregion
        #region Methods

        /// <summary>
        /// Overwrites the user's policy with a fixed set of twelve services in five groupings: one
        /// accident, five roadside, four home, one medical and one drive. It then gives every
        /// vehicle the same twelve definition ids. user.Policy, its Vehicles list and each vehicle
        /// must be non-null, or a NullReferenceException is thrown.
        /// </summary>
        private void GetStagingDebugServices(User user)
        {
            // A new list replaces the old one, so any services the policy already had are
            // discarded rather than merged.
            user.Policy.EnabledServices = new List<EnabledService>();

            //accident
            user.Policy.EnabledServices.Add(new EnabledService
            {
                DisplayName = "Accident Assist",
                ServiceGroupings = new List<string
                > { "Accident Assist" },
                RequiresDestinationSelection = false,
                RequiresVehicleSelection = true,
                ServiceDefinitionId = new Guid("573809a4-1d90-4cd8-b8d1-98ec77e1afd2")
            });


            //road side
            user.Policy.EnabledServices.Add(new EnabledService
            {
                DisplayName = "Vehicle Locksmithing",
                ServiceGroupings = new List<string
                    > { "Roadside Assist" },
                RequiresDestinationSelection = false,
                RequiresVehicleSelection = true,
                ServiceDefinitionId = new Guid("E7B101A1-42E9-482E-A2D7-0D4728BBC607")
            });

            // The roadside services all require a vehicle but no destination.
            user.Policy.EnabledServices.Add(new EnabledService
            {
                DisplayName = "No Fuel Assist",
                ServiceGroupings = new List<string
                    > { "Roadside Assist" },
                RequiresDestinationSelection = false,
                RequiresVehicleSelection = true,
                ServiceDefinitionId = new Guid("6042D85E-9F66-4F12-9745-8E94A06577BE")
            });

            user.Policy.EnabledServices.Add(new EnabledService
            {
                DisplayName = "Flat Battery Assist",
                ServiceGroupings = new List<string
                    > { "Roadside Assist" },
                RequiresDestinationSelection = false,
                RequiresVehicleSelection = true,
                ServiceDefinitionId = new Guid("F38A2E6F-9565-42C4-82C6-E0ECFE830BBA")
            });

            user.Policy.EnabledServices.Add(new EnabledService
            {
                DisplayName = "Flat Tyre Assist",
                ServiceGroupings = new List<string
                    > { "Roadside Assist" },
                RequiresDestinationSelection = false,
                RequiresVehicleSelection = true,
                ServiceDefinitionId = new Guid("5332F075-0ECA-41D9-936C-0D8A4A2988AB")
            });

            // Breakdown Assist is the only service in this set that asks for a destination as well
            // as a vehicle.
            user.Policy.EnabledServices.Add(new EnabledService
            {
                DisplayName = "Breakdown Assist",
                ServiceGroupings = new List<string
                    > { "Roadside Assist" },
                RequiresDestinationSelection = true,
                RequiresVehicleSelection = true,
                ServiceDefinitionId = new Guid("257D5EC2-9FC3-480A-9952-6A1BC8D4EBE1")
            });

            //home
            user.Policy.EnabledServices.Add(new EnabledService
            {
                DisplayName = "Electrician",
                ServiceGroupings = new List<string
                    > { "Home Assist" },
                RequiresDestinationSelection = false,
                RequiresVehicleSelection = false,
                ServiceDefinitionId = new Guid("7CFE6483-D0EF-4919-BAF9-C0A3D8815B1E")
            });

            // The home services, like the medical and drive ones below, set
            // RequiresVehicleSelection to false.
            user.Policy.EnabledServices.Add(new EnabledService
            {
                DisplayName = "Plumber",
                ServiceGroupings = new List<string
                    > { "Home Assist" },
                RequiresDestinationSelection = false,
                RequiresVehicleSelection = false,
                ServiceDefinitionId = new Guid("E0CC1EF2-4723-4E62-8700-F12A0B34BB56")
            });

            user.Policy.EnabledServices.Add(new EnabledService
            {
                DisplayName = "Locksmith",
                ServiceGroupings = new List<string
                    > { "Home Assist" },
                RequiresDestinationSelection = false,
                RequiresVehicleSelection = false,
                ServiceDefinitionId = new Guid("7D4D8C10-AF9E-4B4E-B5E5-079763A257A3")
            });

            user.Policy.EnabledServices.Add(new EnabledService
            {
                DisplayName = "Security",
                ServiceGroupings = new List<string
                    > { "Home Assist" },
                RequiresDestinationSelection = false,
                RequiresVehicleSelection = false,
                ServiceDefinitionId = new Guid("5385DCA3-3E3D-4114-AF99-AA5AB3EB2299")
            });

            //medical
            user.Policy.EnabledServices.Add(new EnabledService
            {
                DisplayName = "Medical Response",
                ServiceGroupings = new List<string
                    > { "Medical Assist" },
                RequiresDestinationSelection = false,
                RequiresVehicleSelection = false,
                ServiceDefinitionId = new Guid("ECE61427-E735-415D-95AB-13E07BADE067")
            });

            //drive
            user.Policy.EnabledServices.Add(new EnabledService
            {
                DisplayName = "Home Sweet Home",
                ServiceGroupings = new List<string
                    > { "Drive Assist" },
                RequiresDestinationSelection = false,
                RequiresVehicleSelection = false,
                ServiceDefinitionId = new Guid("380F833E-7108-4A08-B138-7AD68600EA3B")
            });


            // This list repeats the ServiceDefinitionId of each service above, in the same order,
            // and must be kept in step with it when a service is added or removed. Each vehicle
            // gets its own new list.
            user.Policy.Vehicles.ForEach(i => i.EnabledServiceDefinitionIds = new List<Guid>()
            {
                new Guid("573809a4-1d90-4cd8-b8d1-98ec77e1afd2"),

                new Guid("E7B101A1-42E9-482E-A2D7-0D4728BBC607"),
                new Guid("6042D85E-9F66-4F12-9745-8E94A06577BE"),
                new Guid("F38A2E6F-9565-42C4-82C6-E0ECFE830BBA"),
                new Guid("5332F075-0ECA-41D9-936C-0D8A4A2988AB"),
                new Guid("257D5EC2-9FC3-480A-9952-6A1BC8D4EBE1"),

                new Guid("7CFE6483-D0EF-4919-BAF9-C0A3D8815B1E"),
                new Guid("E0CC1EF2-4723-4E62-8700-F12A0B34BB56"),
                new Guid("7D4D8C10-AF9E-4B4E-B5E5-079763A257A3"),
                new Guid("5385DCA3-3E3D-4114-AF99-AA5AB3EB2299"),

                new Guid("ECE61427-E735-415D-95AB-13E07BADE067"),

                new Guid("380F833E-7108-4A08-B138-7AD68600EA3B")
            });
        }

        /// <summary>
        /// The shared menu, with the member's request history after the uploads.
        /// </summary>
        public override MainMenuItemCollection GetMainMenuItems()
        {
            // The shared menu is built first and then extended, so any change to the base ordering
            // shifts where History lands.
            var items = base.GetMainMenuItems();
            // Inserting at index 4 makes History the fifth entry and pushes the former fifth entry
            // and those after it down by one. The base collection must hold at least four items,
            // or the insert throws ArgumentOutOfRangeException. Each tap sends a ChangePageCommand
            // for RequestHistoryView.
            items.Insert(4, new MainMenuItem(SyretiaResources.Imaging.AgreementIcon, "History",
                new Command(() => Messaging.Send(new ChangePageCommand(typeof(RequestHistoryView))))));
            return items;
        }

        public override List<ViewableActionItem> GetActionItems()
        {
            var actionItems = new List<ViewableActionItem>();
            // The user returned here is dereferenced without a check, so it must not be null; only
            // Policy and its service list are null-checked below.
            var user = Container.Current.Resolve<IUserManagementService>().GetUser();

            // With no policy or no enabled services the list comes back empty, without even the
            // windscreen claim item added at the end.
            if (user.Policy?.EnabledServices == null)
            {
                return actionItems;
            }

            // Vehicles is passed on as it stands, including when it is null.
            var vehicles = user.Policy.Vehicles;

            // GetActionableItem can return null, so each group is added only when it yields an
            // item. The order of the adds is the order of the returned list: accident, roadside,
            // medical, home, drive, then windscreen.
            var accidentActionItem = GetActionableItem(SyretiaResources.Imaging.AssistAccident, "Accident Assist",
                   ServiceType.Accident, user.Policy.EnabledServices, vehicles);
            if (accidentActionItem != null)
                actionItems.Add(accidentActionItem);

            var roadsideActionItem = GetActionableItem(SyretiaResources.Imaging.AssistRoadside, "Roadside Assist",
                    ServiceType.Roadside, user.Policy.EnabledServices, vehicles);
            if (roadsideActionItem != null)
                actionItems.Add(roadsideActionItem);

            var medicalActionItem = GetActionableItem(SyretiaResources.Imaging.AssistMedical, "Medical Assist",
                    ServiceType.Medical, user.Policy.EnabledServices, vehicles);
            if (medicalActionItem != null)
                actionItems.Add(medicalActionItem);

            var homeActionItem = GetActionableItem(SyretiaResources.Imaging.AssistHome, "Home Assist", ServiceType.Home,
                    user.Policy.EnabledServices, vehicles);
            if (homeActionItem != null)
                actionItems.Add(homeActionItem);

            // Drive Assist is the only group built with forceNewInstance set to true.
            var driveActionItem = GetActionableItem(SyretiaResources.Imaging.AssistDrive, "Drive Assist", ServiceType.DriveAssist,
                    user.Policy.EnabledServices, vehicles, forceNewInstance: true);
            if (driveActionItem != null)
                actionItems.Add(driveActionItem);

            // The windscreen claim item is added with no null check and always comes last. It is
            // the only item built from a Carbon workflow instead of the policy's services.
            actionItems.Add(GetWorkflowActionItem(SyretiaResources.Imaging.AssistWindscreen, SyretiaCarbonConstants.SyretiaCarbonPackageId, SyretiaCarbonConstants.SyretiaWindscreenWorkflow, ServiceType.Claims, vehicles));
            return actionItems;
        }

        /// <summary>
        /// Starts the insure-new-item workflow for the current user by sending an
        /// InvokeWorkFlowItemCommand. Failures are reported to the user instead of being thrown.
        /// </summary>
        protected override void InsureNewItem()
        {
            try
            {
                var user = Container.Current.Resolve<IUserManagementService>().GetUser();
                var carbonService = Container.Current.Resolve<ICarbonModelService>();
                var startableModel = carbonService.GetStartableWorkflowViewModel(SyretiaCarbonConstants.SyretiaInsureNewItemWorkflow, SyretiaCarbonConstants.SyretiaCarbonPackageId);

                // PhysicalDevicePersonLinkId gets a fresh Guid on every call, while the login and
                // profile ids come from the current user.
                var input = new Dictionary<string, object>
                {
                    { "PhysicalDevicePersonLinkId", Guid.NewGuid() },
                    { "UserLoginId", user.Id },
                    { "CeriumUserProfileId", user.ProfileId }
                };

                // Every call starts a new instance. No vehicle is asked for, and the service type
                // is NotSet.
                var workflowActionItem = new WorkflowActionItem
                {
                    ForceNewInstance = true,
                    CarbonPackageId = SyretiaCarbonConstants.SyretiaCarbonPackageId,
                    WorkflowName = SyretiaCarbonConstants.SyretiaInsureNewItemWorkflow,
                    RequiresVehicleSelection = false,
                    ServiceType = ServiceType.NotSet,
                    InputParameter = input
                };

                // The workflow is started by whoever handles this message; the second argument is
                // passed as null.
                Messaging.Send(new Contracts.Messages.Commands.InvokeWorkFlowItemCommand(workflowActionItem, null));
            }
            catch (Exception e)
            {
                // Any exception from resolving services, looking up the workflow or sending the
                // message ends up here and is shown as an alert titled "Insure New Item" with the
                // exception message. Application.Current.MainPage must already be set.
                Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Insure New Item", e.Message, "OK");
            }
        }

        /// <summary>
        /// Returns exactly one source, the online one, whose blob container is named after the
        /// tenant's package id.
        /// </summary>
        public override IEnumerable<WorkflowSource> CreateWorkflowSources()
        {
            List<WorkflowSource> workflowSources = new List<WorkflowSource>();
            var packageId = SyretiaCarbonConstants.SyretiaCarbonPackageId;

            // The package id is passed in as modelId, which AddDefaultOnlineWorkflowSource turns
            // into the container name.
            AddDefaultOnlineWorkflowSource(workflowSources, packageId);

            return workflowSources;
        }

        /// <summary>
        /// Title and button backgrounds share the same dark colour (63, 71, 84). The separator
        /// reuses SyretiaYellow so claim flows match the app's cards.
        /// </summary>
        public override CarbonStylingPalette GetCarbonStylingPalette()
        {
            // The headers use a lighter grey than the title and buttons. A light grey workflow
            // area sits inside a white outer background, and the controls are black on white.
            return new CarbonStylingPalette()
            {
                PageTitleBackgroundColor = Color.FromRgb(63, 71, 84),
                PageTitleForegroundColor = Color.White,

                HeaderBackgroundColor = Color.FromRgb(110, 113, 119),
                HeaderForegroundColor = Color.White,

                ButtonBackgroundColor = Color.FromRgb(63, 71, 84),
                ButtonForegroundColor = Color.White,

                ControlBackgroundColor = Color.White,
                ControlForegroundColor = Color.Black,
                SeparatorColor = SyretiaStylingResourceService.SyretiaYellow,

                WorkflowBackgroundColor = Color.FromRgb(239, 239, 239),
                OuterWorkflowBackgroundColor = Color.White
            };
        }

        /// <summary>
        /// Builds an online source that downloads a fixed .carbon file through the Helium client
        /// URL. Access to blob storage comes from the token generation client. The container is
        /// named modelId.ToString(), the lowercase hyphenated form of the Guid. new Uri throws
        /// UriFormatException when TokenGenerationClientUrl is not a valid absolute URI.
        /// </summary>
        private static void AddDefaultOnlineWorkflowSource(List<WorkflowSource> workflowSources, Guid modelId)
        {
            // Add the default, online Model Source
            var defaultOnlineSource = new WorkflowSource()
            {
                SourceType = WorkflowSourceType.Online,
                FileName = $@"CeriumBranerex.0.3.2.carbon",
                HeliumServiceUrl = CalveTorInfrastructure.HeliumClientUrl,
                BlobStoreSasTokenConfigurationProvider = new CalveTor.Nitrogen.Carbonite.Portable.TransferClient.BlobStoreSasTokenConfiguration()
                {
                    TokenGenerationClientUrl = new Uri(CalveTorInfrastructure.TokenGenerationClientUrl),
                    StorageAccountName = CalveTorInfrastructure.CarbonDownloadBlobStorageAccountName,
                    ContainerName = modelId.ToString()
                }
            };
            // The source is appended to the caller's list, and the method returns nothing.
            workflowSources.Add(defaultOnlineSource);
        }

        #endregion

        public override bool EnableAnimationOnNavigation => true;
        /// <summary>
        /// Always returns the instance created in the constructor.
        /// </summary>
        public override ReleaseNotesBase ReleaseNotes => _releaseNotes;

        public override string CallCentreNumber => "012 345 6789";
    }
}
