using System.Windows.Input;
using Rg.Plugins.Popup.Services;
using Syretia.Cerium.Contracts.Dtos;
using Syretia.Cerium.Contracts.Messages.Commands;
using Syretia.Cerium.Contracts.Messages.Events;
using Syretia.Cerium.ViewModels;
using Syretia.Samarium;
using Syretia.Samarium.Messaging.Messages;
using Syretia.Samarium.ViewBases;
using Syretia.Samarium.ViewModels;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Helpers;
using Xamarin.Forms;

namespace Syretia.Cerium.Views.Main
{
    /// <summary>
    /// The home screen: the address search and map above the list of things the policy lets the
    /// member request. While a request is open it shows the request in place of the list.
    /// </summary>
    public class HomeView : HomeViewBase
    {
        private readonly HomeViewModel _viewModel;

        public HomeView() : base(SyretiaStatusBarType.MenuSearchBar)
        {
            _viewModel = Container.Current.Resolve<HomeViewModel>();

            _content.Children.Add(syretiaSearchbar);
            _content.Children.Add(homeMap);
            _content.Children.Add(actionMenu);
            _content.Children.Add(assistanceRequestedView);
            _content.Children.Add(contactCallCentreView);
            Initialize();

            assistanceRequestedView.CancelCommand = InvokeCancelRequest();
            IsLoading = true;

            Messaging.Subscribe<PolicyInformationUpdatedEvent>(this, e => Device.BeginInvokeOnMainThread(LoadActionItems));
            Messaging.Subscribe<AssistanceRequestCreatedEvent>(this, e => Device.BeginInvokeOnMainThread(() => ShowRequest(e.Request)));
            Messaging.Subscribe<RequestUpdatedEvent>(this, e => Device.BeginInvokeOnMainThread(() => ShowRequest(e.Request)));
            ShowRequest(_viewModel.ActiveRequest);
        }

        private void LoadActionItems()
        {
            AddActionItems(CeriumAppBase.TenantConfig.GetActionItems());
            IsLoading = false;
        }

        private void ShowRequest(AssistanceRequest request)
        {
            var open = request != null && request.IsActive;

            if (open)
                ServiceRequested(request.Reference, request.RequestStateBase.Name);
            else
                SetupMenuBar();

            // The request changes in place: its card reads it afresh.
            assistanceRequestedView.BindingContext = null;
            assistanceRequestedView.BindingContext = open ? request : null;
            assistanceRequestedView.IsVisible = open;
            actionMenu.IsVisible = !open;
        }

        /// <summary>
        /// The chosen service goes to the confirmation popup, for the point on the map.
        /// </summary>
        public override void HandelSendActionableRequestMessage(SendActionableRequestMessage message)
        {
            var location = new AddressLocation
            {
                Latitude = _viewModel.AssistanceLocation.Latitude,
                Longitude = _viewModel.AssistanceLocation.Longitude,
                Address = _viewModel.AssistanceLocation.Address
            };

            PopupNavigation.Instance.PushAsync(new AssistanceConfirmationPopupView((RequestAssistanceActionItem)message.Actionable, message.SelectedVehicle, location));
        }

        public override void HandleStartWorkflowMessage(StartWorkFlowMessage message)
        {
            Messaging.Send(new InvokeWorkFlowItemCommand((WorkflowActionItem)message.Actionable, message.SelectedVehicle));
        }

        protected override ICommand InvokeCancelRequest()
        {
            return InvokeAction(new ActionPrompt("Cancel Request", "Are you sure you want to cancel?", true, () => _viewModel.CancelActiveRequest()));
        }

        /// <summary>
        /// Shown, Home centres the map on the member's position, where assistance is sent unless
        /// a place is searched.
        /// </summary>
        public override void Genisis()
        {
            _ = homeMap.MoveToGpsLocation();
        }
    }
}
