/*
 * Shows a single list whose rows are swapped level by level: the registered items first, then a
 * service level or a vehicle level as the chosen item needs. ShowRows keeps the row texts in the
 * ListView and their actions in _rowActions in the same order, and a tap runs the action at the
 * tapped index. A finished choice is sent as a message, followed by ActionableMenuClose. Init
 * brings back the first level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Syretia.Cerium.Contracts.Dtos;
using Syretia.Samarium.Messaging.Messages;
using Syretia.Samarium.Resourcing;
using Syretia.Samarium.Services;
using Syretia.Samarium.ViewModels;
using Xamarin.Forms;

namespace Syretia.Samarium.Controls
{
    /// <summary>
    /// The list of things the member can request, at the foot of the home screen. Choosing one
    /// leads through its service and vehicle, where there is more than one to choose from, and
    /// then sends the request or the workflow on to the home screen.
    /// </summary>
    public class SyretiaActionList : SyretiaControl
    {
        /// <summary>
        /// Items registered through AddActionable, in insertion order; Init builds the first level
        /// from them.
        /// </summary>
        private readonly List<ViewableActionItem> _actionables = new List<ViewableActionItem>();
        private readonly Label _subtext = new Label();
        private readonly Label _arrow = new Label { Text = "^", HorizontalOptions = LayoutOptions.EndAndExpand };
        private readonly ActivityIndicator _loading = new ActivityIndicator { IsVisible = false };
        private readonly ListView _list = new ListView();
        private readonly TapGestureRecognizer _headerTap = new TapGestureRecognizer();
        /// <summary>
        /// Actions of the rows now shown, index for index with the ListView's items; ShowRows
        /// replaces it each time it runs.
        /// </summary>
        private List<Action> _rowActions = new List<Action>();

        public SyretiaActionList()
        {
            var header = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new StackLayout { Spacing = 0, Children = { new Label { Text = Constants.ActionableServicesMainText, FontAttributes = FontAttributes.Bold }, _subtext } },
                    _arrow
                }
            };
            // The whole header, including title, subtext and arrow, runs HeaderAction when tapped.
            header.GestureRecognizers.Add(_headerTap);

            _list.ItemSelected += OnItemSelected;

            Children.Add(header);
            Children.Add(_loading);
            Children.Add(_list);

            // With no items yet, this shows an empty first level under the main subtext.
            Init();
        }

        /// <summary>
        /// A plain flag: nothing in this control reads or sets it.
        /// </summary>
        public bool IsExpanded { get; set; }

        public ICommand HeaderAction
        {
            get => _headerTap.Command;
            set => _headerTap.Command = value;
        }

        public bool ActionListIsLoading
        {
            get => _loading.IsRunning;
            set
            {
                // Running and visibility are set together, so a stopped indicator takes no space.
                _loading.IsRunning = value;
                _loading.IsVisible = value;
            }
        }

        public void AddActionable(ViewableActionItem item)
        {
            _actionables.Add(item);
            // Rebuilding returns to the first level, even if a deeper level was showing.
            Init();
        }

        /// <summary>
        /// Shows the items again, as at first.
        /// </summary>
        public void Init()
        {
            ShowRows(Constants.ActionableServicesSubtext, _actionables.Select(a => Row(a.Description, () => Choose(a))));
        }

        /// <summary>
        /// Removes the items, and the header's action.
        /// </summary>
        public void Reset()
        {
            _actionables.Clear();
            // Until a new command is set, tapping the header does nothing.
            HeaderAction = null;
            Init();
        }

        public Task RotateHeaderArrowTo(double degrees)
        {
            // The duration comes from the AnimationDuration resource, 250 ms in
            // SamariumResourceDictionary.
            return _arrow.RotateTo(degrees, SyretiaResources.Get<uint>("AnimationDuration"));
        }

        private void Choose(ViewableActionItem actionable)
        {
            // An item of neither type does nothing when chosen.
            if (actionable is WorkflowActionItem workflowItem)
            {
                if (workflowItem.RequiresVehicleSelection)
                    ChooseVehicle(workflowItem.Vehicles, vehicle => Send(new StartWorkFlowMessage(workflowItem, vehicle)));
                else
                    Send(new StartWorkFlowMessage(workflowItem, null));
            }
            else if (actionable is RequestAssistanceActionItem requestItem)
            {
                // A single service skips the service level. With only service A the tap goes
                // straight to ChooseService(A); with A and B a level of two rows is shown.
                if (requestItem.EnabledServices.Count == 1)
                    ChooseService(requestItem, requestItem.EnabledServices[0]);
                else
                    ShowRows(Constants.ServiceSelectionSubtext,
                        requestItem.EnabledServices.Select(s => Row(s.DisplayName, () => ChooseService(requestItem, s))));
            }
        }

        /// <summary>
        /// A service that needs a vehicle offers the vehicles it is enabled for.
        /// </summary>
        private void ChooseService(RequestAssistanceActionItem requestItem, EnabledService service)
        {
            // Recorded before either message is sent, so the item carries the chosen service in
            // both.
            requestItem.SelectedService = service;

            if (!service.RequiresVehicleSelection)
            {
                Send(new SendActionableRequestMessage(requestItem, null));
                return;
            }

            // Only vehicles whose enabled definition ids include this service are offered.
            // Vehicles with no id list, or no vehicles at all, give an empty level.
            var vehicles = (requestItem.Vehicles ?? new List<Vehicle>())
                .Where(v => v.EnabledServiceDefinitionIds != null && v.EnabledServiceDefinitionIds.Contains(service.ServiceDefinitionId));
            ChooseVehicle(vehicles, vehicle => Send(new SendActionableRequestMessage(requestItem, vehicle)));
        }

        private void ChooseVehicle(IEnumerable<Vehicle> vehicles, Action<Vehicle> chosen)
        {
            // Unlike services, a single vehicle is still shown as a row to tap.
            ShowRows(Constants.VehicleSelectionSubtext,
                (vehicles ?? Enumerable.Empty<Vehicle>()).Select(v => Row(v.LicensePlateNumberWithDescription, () => chosen(v))));
        }

        /// <summary>
        /// The choice is complete: it goes to the home screen, and the list closes.
        /// </summary>
        private static void Send<T>(T message) where T : class
        {
            MessagingService.Send(message);
            // The close message is sent after the choice.
            MessagingService.Send(new ActionableMenuClose());
        }

        private static KeyValuePair<string, Action> Row(string text, Action action) => new KeyValuePair<string, Action>(text, action);

        private void ShowRows(string subtext, IEnumerable<KeyValuePair<string, Action>> rows)
        {
            // Materialised once, so texts and actions come from one enumeration and their indices
            // match.
            var list = rows.ToList();
            _subtext.Text = subtext;
            _rowActions = list.Select(r => r.Value).ToList();
            _list.ItemsSource = list.Select(r => r.Key).ToList();
        }

        private void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Ignores deselection, which reports -1 when SelectedItem is cleared below, and any
            // index beyond the current actions.
            if (e.SelectedItemIndex < 0 || e.SelectedItemIndex >= _rowActions.Count)
                return;

            var action = _rowActions[e.SelectedItemIndex];
            // Cleared so the same row can be tapped again. This raises ItemSelected with -1, which
            // the guard above ignores.
            _list.SelectedItem = null;
            // Runs last, since it may call ShowRows and replace _rowActions.
            action();
        }
    }
}
