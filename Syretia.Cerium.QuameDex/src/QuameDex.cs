using Syretia.Cerium.Common;
using Syretia.Cerium.Contracts;
using Syretia.Cerium.Contracts.Dtos;
using Syretia.Cerium.Contracts.Messages.Commands;
using Syretia.Samarium.Resourcing;
using Syretia.Samarium.Services;
using Syretia.Samarium.ViewModels;
using CalveTor.Nitrogen.Carbonite.Portable.Contracts;
using CalveTor.Nitrogen.Carbonite.Portable.Dtos;
using CalveTor.Nitrogen.Carbonite.Portable.ViewModels;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Helpers;
using Syretia.Cerium.QuameDex.Services;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Syretia.Cerium.QuameDex
{
    public static class SyretiaCarbonConstants
    {
        /// <summary>
        /// Identifies the carbon package that holds both workflows named below. It is used when
        /// building the windscreen action, when starting InsureNewItem and when creating the
        /// workflow sources.
        /// </summary>
        public static readonly Guid SyretiaCarbonPackageId = new Guid("dbf8fb3f-655f-008c-4ce4-70a6cb863e7e");
        /// <summary>
        /// Workflow names are looked up by exact string inside the package, so these must match the
        /// names defined there.
        /// </summary>
        public const string SyretiaWindscreenWorkflow = "WindscreenClaim";
        public const string SyretiaInsureNewItemWorkflow = "InsureNewItem";
    }

    public class SyretiaTenantConfig : CeriumTenantConfig
    {
        private readonly SyretiaReleaseNotes _releaseNotes;
        public SyretiaTenantConfig()
        {
            ClientName = "Syretia";
            ApplicationTitle = "Syretia Assist";
            ProjectElement = "cerium";
            // The two platform ids are kept as separate strings, one per platform.
            AndroidProductPlatformId = "a9c49dbe-abd2-41ce-919b-712dca01e056";
            iOSProductPlatformId = "3B16822C-2789-42EC-B02D-5CFCFDB43F12";
            // Created once per config instance and returned by the ReleaseNotes property, so every
            // read of that property returns the same object.
            _releaseNotes = new SyretiaReleaseNotes();
        }


        private void GetStagingDebugServices(User user)
        {
            // Twelve services grouped under five groupings: one Accident Assist, five Roadside
            // Assist, four Home Assist, one Medical Assist and one Drive Assist. The grouping
            // strings are the same captions passed to GetActionableItem in GetActionItems, so
            // renaming one here without the other can leave an action with no matching services.
            user.Policy.EnabledServices = new List<EnabledService>()
                                          {
                                              new EnabledService()
                                              {
                                                  // Only Breakdown Assist asks for a destination. Only
                                                  // the accident and roadside services ask for a
                                                  // vehicle; home, medical and drive services do not.
                                                  DisplayName = "Accident Assist",
                                                  ServiceGroupings = new List<string>()
                                                                     {
                                                                         "Accident Assist",
                                                                     },
                                                  RequiresDestinationSelection = false,
                                                  RequiresVehicleSelection = true,
                                                  ServiceDefinitionId = new Guid("573809a4-1d90-4cd8-b8d1-98ec77e1afd2")
                                              },
                                              new EnabledService()
                                              {
                                                  DisplayName = "Vehicle Locksmithing",
                                                  ServiceGroupings = new List<string>()
                                                                     {
                                                                         "Roadside Assist",
                                                                     },
                                                  RequiresDestinationSelection = false,
                                                  RequiresVehicleSelection = true,
                                                  ServiceDefinitionId = new Guid("E7B101A1-42E9-482E-A2D7-0D4728BBC607")
                                              },
                                              new EnabledService()
                                              {
                                                  DisplayName = "No Fuel Assist",
                                                  ServiceGroupings = new List<string>()
                                                                     {
                                                                         "Roadside Assist",
                                                                     },
                                                  RequiresDestinationSelection = false,
                                                  RequiresVehicleSelection = true,
                                                  ServiceDefinitionId = new Guid("6042D85E-9F66-4F12-9745-8E94A06577BE")
                                              },
                                              new EnabledService()
                                              {
                                                  DisplayName = "Flat Battery Assist",
                                                  ServiceGroupings = new List<string>()
                                                                     {
                                                                         "Roadside Assist",
                                                                     },
                                                  RequiresDestinationSelection = false,
                                                  RequiresVehicleSelection = true,
                                                  ServiceDefinitionId = new Guid("F38A2E6F-9565-42C4-82C6-E0ECFE830BBA")
                                              },
                                              new EnabledService()
                                              {
                                                  DisplayName = "Flat Tyre Assist",
                                                  ServiceGroupings = new List<string>()
                                                                     {
                                                                         "Roadside Assist",
                                                                     },
                                                  RequiresDestinationSelection = false,
                                                  RequiresVehicleSelection = true,
                                                  ServiceDefinitionId = new Guid("5332F075-0ECA-41D9-936C-0D8A4A2988AB")
                                              },
                                              new EnabledService()
                                              {
                                                  DisplayName = "Breakdown Assist",
                                                  ServiceGroupings = new List<string>()
                                                                     {
                                                                         "Roadside Assist",
                                                                     },
                                                  RequiresDestinationSelection = true,
                                                  RequiresVehicleSelection = true,
                                                  ServiceDefinitionId = new Guid("257D5EC2-9FC3-480A-9952-6A1BC8D4EBE1")
                                              },
                                              new EnabledService()
                                              {
                                                  DisplayName = "Electrician",
                                                  ServiceGroupings = new List<string>()
                                                                     {
                                                                         "Home Assist",
                                                                     },
                                                  RequiresDestinationSelection = false,
                                                  RequiresVehicleSelection = false,
                                                  ServiceDefinitionId = new Guid("7CFE6483-D0EF-4919-BAF9-C0A3D8815B1E")
                                              },
                                              new EnabledService()
                                              {
                                                  DisplayName = "Plumber",
                                                  ServiceGroupings = new List<string>()
                                                                     {
                                                                         "Home Assist",
                                                                     },
                                                  RequiresDestinationSelection = false,
                                                  RequiresVehicleSelection = false,
                                                  ServiceDefinitionId = new Guid("E0CC1EF2-4723-4E62-8700-F12A0B34BB56")
                                              },
                                              new EnabledService()
                                              {
                                                  DisplayName = "Locksmith",
                                                  ServiceGroupings = new List<string>()
                                                                     {
                                                                         "Home Assist",
                                                                     },
                                                  RequiresDestinationSelection = false,
                                                  RequiresVehicleSelection = false,
                                                  ServiceDefinitionId = new Guid("7D4D8C10-AF9E-4B4E-B5E5-079763A257A3")
                                              },
                                              new EnabledService()
                                              {
                                                  DisplayName = "Security",
                                                  ServiceGroupings = new List<string>()
                                                                     {
                                                                         "Home Assist",
                                                                     },
                                                  RequiresDestinationSelection = false,
                                                  RequiresVehicleSelection = false,
                                                  ServiceDefinitionId = new Guid("5385DCA3-3E3D-4114-AF99-AA5AB3EB2299")
                                              },
                                              new EnabledService()
                                              {
                                                  DisplayName = "Medical Response",
                                                  ServiceGroupings = new List<string>()
                                                                     {
                                                                         "Medical Assist",
                                                                     },
                                                  RequiresDestinationSelection = false,
                                                  RequiresVehicleSelection = false,
                                                  ServiceDefinitionId = new Guid("ECE61427-E735-415D-95AB-13E07BADE067")
                                              },
                                              new EnabledService()
                                              {
                                                  DisplayName = "Home Sweet Home",
                                                  ServiceGroupings = new List<string>()
                                                                     {
                                                                         "Drive Assist",
                                                                     },
                                                  RequiresDestinationSelection = false,
                                                  RequiresVehicleSelection = false,
                                                  ServiceDefinitionId = new Guid("380F833E-7108-4A08-B138-7AD68600EA3B")
                                              },
                                          };
            // Each vehicle gets its own new list holding the same twelve ids as the
            // EnabledServices entries above, in the same order. A service added or removed above
            // must be added or removed here too, or a vehicle-bound service may not match any
            // vehicle.
            user.Policy.Vehicles.ForEach(i=>i.EnabledServiceDefinitionIds = new List<Guid>()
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
                                                                                new Guid("380F833E-7108-4A08-B138-7AD68600EA3B"),
                                                                            });
        }

        public override List<ViewableActionItem> GetActionItems()
        {
            #region Aliases
            var items = new List<ViewableActionItem>();
            var userService = Container.Current.Resolve<IUserManagementService>();

            var user = userService.GetUser();

#if DEBUG
            // In a debug build only, a user with a policy has its enabled services and every
            // vehicle's enabled service ids replaced with the fixed list below before anything
            // else reads the policy, so the action items built further down reflect that list
            // rather than what the user service returned.
            if (user.Policy != null)
            {
                this.GetStagingDebugServices(user);
                // Writes the overwritten policy back through the user service so later reads of
                // the user see the same service list that the action items were built from.
                userService.UpdateUser(user);
            }
#endif
            
            // The null-conditional guards only a null policy or service list. An empty service
            // list passes through, and GetActionableItem is then left to decide whether to return
            // null for each group.
            if (user.Policy?.EnabledServices == null)
            {
                return items;
            }

            var vehicles = user.Policy.Vehicles;
            #endregion

            #region OfflineableWorkflows

            // accident item
            var accidentAction = this.GetActionableItem(SyretiaResources.Imaging.AssistAccident, "Accident Assist", ServiceType.Accident, user.Policy.EnabledServices, vehicles);
            // GetActionableItem may return null, for example when no service of the group is
            // usable, and only non-null actions are shown. The order of the Add calls below is the
            // order of the items in the list.
            if (accidentAction != null)
                items.Add(accidentAction);

            // roadside item
            var roadsideAction = this.GetActionableItem(SyretiaResources.Imaging.AssistRoadside, "Roadside Assist", ServiceType.Roadside, user.Policy.EnabledServices, vehicles);
            if (roadsideAction != null)
                items.Add(roadsideAction);

            // medical item
            var medicalAction = this.GetActionableItem(SyretiaResources.Imaging.AssistMedical, "Medical Assist", ServiceType.Medical, user.Policy.EnabledServices, vehicles);
            if (medicalAction != null)
                items.Add(medicalAction);

            // Home item
            var homeAction = this.GetActionableItem(SyretiaResources.Imaging.AssistHome, "Home Assist", ServiceType.Home, user.Policy.EnabledServices, vehicles);
            if (homeAction != null)
                items.Add(homeAction);

            // Drive item
            var driveAction = this.GetActionableItem(SyretiaResources.Imaging.AssistDrive, "Drive Assist", ServiceType.DriveAssist, user.Policy.EnabledServices, vehicles, requiresDestinationSelection: true);
            if (driveAction != null)
                items.Add(driveAction);

            // The windscreen claim action is added unconditionally, without a null check. It is
            // launched from the workflow package by name rather than from the policy's enabled
            // services.
            items.Add(GetWorkflowActionItem(SyretiaResources.Imaging.AssistWindscreen, SyretiaCarbonConstants.SyretiaCarbonPackageId, SyretiaCarbonConstants.SyretiaWindscreenWorkflow, ServiceType.Claims, vehicles));
            #endregion

            return items;
        }
        

        
        /// <summary>
        /// Starts the InsureNewItem workflow in the shared package as a new instance, passing the
        /// user's login and profile ids. Any exception raised while resolving services or building
        /// the item is shown to the user as an alert instead of propagating.
        /// </summary>
        protected override void InsureNewItem()
        {
            try
            {
                var userService = Container.Current.Resolve<IUserManagementService>();

                var user = userService.GetUser();
                var carbonModelService = Container.Current.Resolve<ICarbonModelService>();

                // The returned view model is not used afterwards, but the call still runs first,
                // so a throw from it goes to the alert and the command is not sent.
                var workflowModel =
                    carbonModelService.GetStartableWorkflowViewModel(SyretiaCarbonConstants.SyretiaInsureNewItemWorkflow, SyretiaCarbonConstants.SyretiaCarbonPackageId);

                // A fresh PhysicalDevicePersonLinkId is generated on every call, so two starts
                // never share a link id. The key strings must match the input names the workflow
                // expects.
                var parameters = new Dictionary<string, object>()
                                 {
                                     { "PhysicalDevicePersonLinkId", Guid.NewGuid() },
                                     { "UserLoginId", user.Id },
                                     { "CeriumUserProfileId", user.ProfileId }
                                 };

                var workflowItem = new WorkflowActionItem()
                                   {
                                       ForceNewInstance = true,
                                       CarbonPackageId = SyretiaCarbonConstants.SyretiaCarbonPackageId,
                                       WorkflowName = SyretiaCarbonConstants.SyretiaInsureNewItemWorkflow,
                                       RequiresVehicleSelection = false,
                                       ServiceType = ServiceType.NotSet,
                                       InputParameter = parameters
                                   };

                // The workflow is started by sending a message rather than by a direct call. Only
                // exceptions thrown synchronously while sending reach the catch below.
                Messaging.Send(new InvokeWorkFlowItemCommand(workflowItem, null));
            }
            catch (Exception ex)
            {
                // DisplayAlert returns a Task that is not awaited, so the method returns before
                // the alert is dismissed. If MainPage is null at this point, this line throws out
                // of the catch block.
                Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Insure New Item", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Returns a single local workflow source. The package id is passed along, but
        /// AddDefaultOnlineWorkflowSource ignores it.
        /// </summary>
        public override IEnumerable<WorkflowSource> CreateWorkflowSources()
        {
            var workflowSources = new List<WorkflowSource>();

            var syretiaCarbonPackageId = SyretiaCarbonConstants.SyretiaCarbonPackageId;
            // workflows
            AddDefaultOnlineWorkflowSource(workflowSources, syretiaCarbonPackageId);
            return workflowSources;
        }

        public override CarbonStylingPalette GetCarbonStylingPalette()
        {
            var stylingPalette = new CarbonStylingPalette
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
                                     OuterWorkflowBackgroundColor = Color.White,
                                 };

            return stylingPalette;
        }

        /// <summary>
        /// Despite the "Online" in its name, this adds only a local carbon file source. The modelId
        /// parameter is not read.
        /// </summary>
        private static void AddDefaultOnlineWorkflowSource(List<WorkflowSource> workflowSources, Guid modelId)
        {
            // local
            workflowSources.Add(new WorkflowSource()
                                {
                                    SourceType = WorkflowSourceType.File,
                                    FileName = "CeriumBranerex.0.3.2.carbon"
                                });
        }

        public override bool EnableAnimationOnNavigation
        {
            get { return true; }
        }

        public override ReleaseNotesBase ReleaseNotes
        {
            get { return _releaseNotes; }
        }

        public override string CallCentreNumber
        {
            // Returned as display text in a local format, not as a dialable international number.
            get { return "011 555 0100"; }
        }
    }

    public class SyretiaReleaseNotes:ReleaseNotesBase
    {
        public SyretiaReleaseNotes()
        {
            // Holds a single entry. Add each new version here alongside NewVersion.
            ReleaseNotes = new List<ReleaseNote>()
                           {
                               NewVersion(),
                           };
        }

        private static ReleaseNote NewVersion()
        {
            // Version 0.0.1, with the initial-release note as its only item.
            var version = new Version(0, 0, 1);
            var notes = new List<ReleaseNoteItem>()
                        {
                            new ReleaseNoteItem("Initial Release.", ReleaseNoteItemType.NewFeature),
                        };

            return new ReleaseNote(version, notes);
        }
    }
    
}
