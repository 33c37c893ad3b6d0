/*
 * The list of action items comes from the tenant config on each policy update, and Reset puts it
 * on screen. Clicks then step through a service list and a vehicle list as needed. `_selectedItem`
 * remembers which item a later vehicle tap belongs to. Each finished choice leaves through
 * `Messaging`, either as an `InvokeWorkFlowItemCommand` or as an
 * `ActionItemDataCollectionCompletedEvent`. Reset then returns the view to the top list and the
 * main header text.
 */
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using Syretia.Cerium.Contracts.Dtos;
using Syretia.Cerium.Contracts.Messages.Commands;
using Syretia.Cerium.Contracts.Messages.Events;
using Syretia.Samarium.Resourcing;
using Syretia.Samarium.ViewModels;
using CalveTor.Nitrogen.Common.Helpers;
using GalaSoft.MvvmLight;

namespace Syretia.Cerium.ViewModels
{
    /// <summary>
    /// The action items the member's policy enables. Choosing one leads through its service and
    /// vehicle, where there is more than one to choose from; a workflow is then started, and for
    /// an assistance request the collected choice is announced.
    /// </summary>
    public class ActionItemSelectionControlViewModel : ViewModelBase
    {
        /// <summary>
        /// Starts empty, so the view shows no items until the first policy update. Each update
        /// replaces it wholesale.
        /// </summary>
        private List<ViewableActionItem> _actionItems = new List<ViewableActionItem>();
        /// <summary>
        /// Either `_actionItems` itself or the single-service items that `ForService` builds for
        /// one assistance item.
        /// </summary>
        private List<ViewableActionItem> _currentActionItems;
        private List<Vehicle> _vehicles;
        /// <summary>
        /// The item that a vehicle tap applies to. Only `ShowVehicles` sets it and `Reset` clears
        /// it, so a vehicle tap with nothing waiting is ignored.
        /// </summary>
        private ViewableActionItem _selectedItem;
        private string _actionItemHeaderDescription;
        private bool _isVehicleSelectionVisible;
        /// <summary>
        /// Stays true until the first `PolicyInformationUpdatedEvent` arrives.
        /// </summary>
        private bool _waitingForPolicy = true;

        public ActionItemSelectionControlViewModel()
        {
            Messaging.Subscribe<PolicyInformationUpdatedEvent>(this, HandlePolicyInformationUpdatedEvent);
            // Puts the view into its top-level state before any policy has arrived: an empty list,
            // no vehicle panel and the main header.
            Reset();
        }

        public string ActionItemHeaderDescription { get => _actionItemHeaderDescription; set { _actionItemHeaderDescription = value; RaisePropertyChanged(nameof(ActionItemHeaderDescription)); } }

        public bool WaitingForPolicy { get => _waitingForPolicy; set { _waitingForPolicy = value; RaisePropertyChanged(nameof(WaitingForPolicy)); } }

        public List<ViewableActionItem> CurrentActionItems { get => _currentActionItems; set { _currentActionItems = value; RaisePropertyChanged(nameof(CurrentActionItems)); } }

        public bool IsVehicleSelectionVisible { get => _isVehicleSelectionVisible; set { _isVehicleSelectionVisible = value; RaisePropertyChanged(nameof(IsVehicleSelectionVisible)); } }

        public List<Vehicle> Vehicles { get => _vehicles; set { _vehicles = value; RaisePropertyChanged(nameof(Vehicles)); } }

        /// <summary>
        /// Tapping the header goes back to the first choice.
        /// </summary>
        public RelayCommand ActionItemHeaderTappedCommand => new RelayCommand(Reset);

        public void Reset()
        {
            _selectedItem = null;
            CurrentActionItems = _actionItems;
            IsVehicleSelectionVisible = false;
            ActionItemHeaderDescription = Constants.ActionableServicesMainText;
        }

        private void HandlePolicyInformationUpdatedEvent(PolicyInformationUpdatedEvent evt)
        {
            // Replaces the old list instead of merging with it, and Reset shows the new list at
            // once.
            _actionItems = CeriumAppBase.TenantConfig.GetActionItems();
            WaitingForPolicy = false;
            Reset();
        }

        public void HandleActionItemClickEvent(ActionItemClickEvent evt)
        {
            if (evt.ActionItem is WorkflowActionItem workflowItem)
            {
                // The workflow is not started yet; it waits for `HandleVehicleClickEvent`, which
                // starts it with the chosen vehicle.
                if (workflowItem.RequiresVehicleSelection)
                {
                    ShowVehicles(workflowItem, workflowItem.Vehicles);
                    return;
                }

                // No vehicle is needed, so the workflow is started with a null vehicle.
                Messaging.Send(new InvokeWorkFlowItemCommand(workflowItem, null));
                Reset();
            }
            else if (evt.ActionItem is RequestAssistanceActionItem requestItem)
            {
                // Example: three enabled services and none chosen give three items. Each item
                // carries its own service as `SelectedService`, so tapping one comes back here and
                // passes this branch.
                if (requestItem.SelectedService == null && requestItem.EnabledServices.Count > 1)
                {
                    CurrentActionItems = requestItem.EnabledServices.Select(s => (ViewableActionItem)ForService(requestItem, s)).ToList();
                    ActionItemHeaderDescription = Constants.ServiceSelectionSubtext;
                    return;
                }

                // With exactly one enabled service and none chosen, that service is taken. This
                // needs at least one enabled service whenever none has been chosen.
                var service = requestItem.SelectedService ?? requestItem.EnabledServices[0];
                // The choice is written back onto the clicked item, so the vehicle step and the
                // confirmation that follow see the same service.
                requestItem.SelectedService = service;

                if (!service.RequiresVehicleSelection)
                {
                    Messaging.Send(new ActionItemDataCollectionCompletedEvent(requestItem, null));
                    Reset();
                    return;
                }

                // Only vehicles whose enabled service ids include the chosen service's id are
                // offered. Example: vehicles A{1,2} and B{3} with service 2 offer only A. A null
                // vehicle list or a null id list offers nothing.
                ShowVehicles(requestItem, (requestItem.Vehicles ?? new List<Vehicle>())
                    .Where(v => v.EnabledServiceDefinitionIds != null && v.EnabledServiceDefinitionIds.Contains(service.ServiceDefinitionId)));
            }
        }

        public void HandleVehicleClickEvent(VehicleClickEvent evt)
        {
            // Which message is sent depends on the kind of item that asked for the vehicle.
            if (_selectedItem is WorkflowActionItem workflowItem)
                Messaging.Send(new InvokeWorkFlowItemCommand(workflowItem, evt.Vehicle));
            else if (_selectedItem is RequestAssistanceActionItem requestItem)
                Messaging.Send(new ActionItemDataCollectionCompletedEvent(requestItem, evt.Vehicle));
            else
                return;

            // Reached only after a message has been sent; an ignored tap leaves the view as it is.
            Reset();
        }

        private void ShowVehicles(ViewableActionItem item, IEnumerable<Vehicle> vehicles)
        {
            _selectedItem = item;
            // `ToList` runs the filter once, and a null sequence becomes an empty list.
            Vehicles = (vehicles ?? Enumerable.Empty<Vehicle>()).ToList();
            IsVehicleSelectionVisible = true;
            ActionItemHeaderDescription = Constants.VehicleSelectionSubtext;
        }

        /// <summary>
        /// The item narrowed to one of its services.
        /// </summary>
        private static RequestAssistanceActionItem ForService(RequestAssistanceActionItem item, EnabledService service)
        {
            // The copy shares the original item's `Vehicles` list instead of copying it. Its
            // description becomes the service's display name.
            return new RequestAssistanceActionItem
            {
                Icon = item.Icon,
                Description = service.DisplayName,
                ServiceType = item.ServiceType,
                EnabledServices = new List<EnabledService> { service },
                Vehicles = item.Vehicles,
                ForceNewInstance = item.ForceNewInstance,
                RequiresDestinationSelection = item.RequiresDestinationSelection,
                SelectedService = service
            };
        }
    }
}
