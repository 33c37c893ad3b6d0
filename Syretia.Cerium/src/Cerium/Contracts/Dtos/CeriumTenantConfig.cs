using System;
using System.Collections.Generic;
using System.Linq;
using Syretia.Cerium.Common;
using Syretia.Cerium.Views.Main;
using Syretia.Samarium.Resourcing;
using Syretia.Samarium.ViewModels;
using CalveTor.Nitrogen.Carbonite.Portable.Dtos;
using CalveTor.Nitrogen.Carbonite.Portable.TransferClient;
using CalveTor.Nitrogen.Carbonite.Portable.ViewModels;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Contracts.Messages.Commands;
using CalveTor.Nitrogen.Common.Data;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Helpers;
using Xamarin.Forms;

namespace Syretia.Cerium.Contracts.Dtos
{
    /// <summary>
    /// A Cerium tenant: its menu, the action items its policy enables, its workflow sources and
    /// colours, and its call centre. Views are made once and reused.
    /// </summary>
    public abstract class CeriumTenantConfig : TenantConfig
    {
        private readonly Dictionary<Type, View> _views = new Dictionary<Type, View>();

        public abstract string CallCentreNumber { get; }

        public abstract List<ViewableActionItem> GetActionItems();

        public abstract IEnumerable<WorkflowSource> CreateWorkflowSources();

        public abstract CarbonStylingPalette GetCarbonStylingPalette();

        public override bool CanOpenStorefront() => Device.RuntimePlatform != Device.iOS;

        /// <summary>
        /// The view of the given type; the first call makes it, later calls return the same one.
        /// </summary>
        public View GetView<T>() where T : View, new()
        {
            lock (_views)
            {
                if (!_views.TryGetValue(typeof(T), out var view))
                {
                    view = new T();
                    _views[typeof(T)] = view;
                }

                return view;
            }
        }

        public virtual MainMenuItemCollection GetMainMenuItems()
        {
            var items = new MainMenuItemCollection();

            items.Add<HomeView>(SyretiaResources.Imaging.HomeIcon, "Home");
            items.Add<ProfileView>(SyretiaResources.Imaging.ProfileIcon, "Profile");
            items.Add<AgreementView>(SyretiaResources.Imaging.AgreementIcon, "T&Cs");
            items.Add<UploadView>(SyretiaResources.Imaging.UploadsIcon, "Uploads");
            AddInsureNewItem(items);

            if (Device.RuntimePlatform == "Android")
            {
                items.Add(
                    SyretiaResources.Imaging.MainMenuLogoutIcon, "Exit",
                    new ActionPrompt("Exit", "Are you sure you want to exit?", true, ExitApp));
            }

            return items;
        }

        protected virtual void InsureNewItem()
        {
        }

        /// <summary>
        /// The menu entry that starts the tenant's insure-new-item workflow, once the member agrees;
        /// offered only where the tenant has one (overrides InsureNewItem).
        /// </summary>
        protected void AddInsureNewItem(MainMenuItemCollection items)
        {
            if (new Action(InsureNewItem).Method.DeclaringType == typeof(CeriumTenantConfig))
                return;

            items.Add(SyretiaResources.Imaging.AgreementIcon, "Insure New Item",
                new ActionPrompt("Insure New Item", "Do you want to insure a new item?", true, InsureNewItem));
        }

        protected void ExitApp()
        {
            Messaging.Send(new KillApplicationProcessCommand());
        }

        /// <summary>
        /// The item that requests assistance with the enabled services grouped under the title, or
        /// null when the policy enables none of them.
        /// </summary>
        protected RequestAssistanceActionItem GetActionableItem(ImageSource icon, string title, ServiceType serviceType,
            List<EnabledService> enabledServices, List<Vehicle> vehicles, bool forceNewInstance = false, bool requiresDestinationSelection = false)
        {
            var services = enabledServices
                .Where(s => s.ServiceGroupings != null && s.ServiceGroupings.Contains(title))
                .ToList();

            if (services.Count == 0)
                return null;

            return new RequestAssistanceActionItem
            {
                Icon = icon,
                Description = title,
                ServiceType = serviceType,
                EnabledServices = services,
                Vehicles = vehicles,
                ForceNewInstance = forceNewInstance,
                RequiresDestinationSelection = requiresDestinationSelection
            };
        }

        /// <summary>
        /// The item that runs a workflow of the package for one of the policy's vehicles, as the
        /// current user.
        /// </summary>
        protected WorkflowActionItem GetWorkflowActionItem(ImageSource icon, Guid carbonPackageId, string workflowName,
            ServiceType serviceType, List<Vehicle> vehicles)
        {
            var user = Container.Current.Resolve<IUserManagementService>().GetUser();

            return new WorkflowActionItem
            {
                Icon = icon,
                Description = workflowName,
                CarbonPackageId = carbonPackageId,
                WorkflowName = workflowName,
                ServiceType = serviceType,
                Vehicles = vehicles,
                RequiresVehicleSelection = vehicles != null && vehicles.Count > 0,
                InputParameter = new Dictionary<string, object>
                {
                    { CarbonConstants.InputParameterCeriumUserLoginId, user.Id },
                    { CarbonConstants.InputParameterCeriumUserProfileId, user.ProfileId }
                }
            };
        }

        /// <summary>
        /// Workflow data is uploaded to the Carbon upload storage account, with tokens from the
        /// token generation service, and its completion is sent to Potassium's service bus.
        /// </summary>
        public virtual SasTokenConfiguration CreateWorkflowDataSasTokenConfiguration()
        {
            return SasTokenConfiguration.ForWorkflowData();
        }
    }
}
