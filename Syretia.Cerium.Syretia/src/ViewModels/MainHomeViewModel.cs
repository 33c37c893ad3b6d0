/*
 * Keeps the map centre as the place assistance would be sent, looks up its address, and switches
 * the page between choosing an action item and following an open request. The constructor resolves
 * the request service and shows whatever active request it returns; after that, event handlers for
 * map moves, request changes, polling and connectivity update the fields. _activeRequest is the
 * shared state that the header labels, visibility flags and cancel option all derive from, so
 * ShowRequest raises those names each time it changes. SetMapControl must be called before a
 * search pick can move the map.
 */
using System;
using System.Globalization;
using System.Windows.Input;
using Syretia.Cerium.Common;
using Syretia.Cerium.Contracts;
using Syretia.Cerium.Contracts.Dtos;
using Syretia.Cerium.Contracts.Messages.Commands;
using Syretia.Cerium.Contracts.Messages.Events;
using Syretia.Cerium.Controls;
using Syretia.Cerium.Syretia.Views;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Messages.Events;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Nitrogen.Common.Location.Contracts;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using LocationDto = CalveTor.Nitrogen.Common.Location.Contracts.Dtos.Location;

namespace Syretia.Cerium.Syretia.ViewModels
{
    /// <summary>
    /// The home page: the map point where assistance would be sent, with its address, the action
    /// items to choose from and, while a request is open, that request on the map with a way to
    /// cancel it.
    /// </summary>
    public class MainHomeViewModel : CeriumViewModelBase
    {
        private readonly IRequestManagementService _requestManagementService;
        private MapControl _mapControl;
        private AssistanceRequest _activeRequest;
        private MapPin _requestAssistanceLocation;
        private MapPin _requestProviderLocation;
        private MapPin _requestCompletionLocation;
        /// <summary>
        /// Starts as the configured constant and is replaced by a "latitude,longitude" string each
        /// time UpdateLocation runs.
        /// </summary>
        private string _hereMapsLocationIn = CeriumConstants.MapsLocationIn;
        private bool _shouldShowConnectivityIssuesBar;
        private bool _isCancelConfirmationVisible;

        public MainHomeViewModel()
        {
            _requestManagementService = Container.Current.Resolve<IRequestManagementService>();
            // A null result leaves every request pin null and keeps the action items and centre
            // pin visible.
            ShowRequest(_requestManagementService.GetActiveAssistanceRequest());
        }

        public AddressLocation AssistanceLocation { get; } = new AddressLocation();

        public bool ShouldShowToolbar => true;

        public ImageSource HeaderIcon => AssetResourceHelper.GetImageSource("HeaderIcon.png");

        public bool IsHeaderIconVisible => true;

        /// <summary>
        /// Both labels are computed from _activeRequest and AssistanceLocation, so code that
        /// changes either must raise these names, as ShowRequest and UpdateLocation do.
        /// </summary>
        public string HeaderTitleLabel => CanCancelActiveRequest ? _activeRequest.GetTitle() : ApplicationTitle;

        public string HeaderSubTitleLabel => CanCancelActiveRequest ? _activeRequest.RequestStateBase.Name : AssistanceLocation.Address;

        /// <summary>
        /// IsHomeButtonVisible is derived from IsBusy, so the override raises it on every set.
        /// </summary>
        public override bool IsBusy { get => base.IsBusy; set { base.IsBusy = value; RaisePropertyChanged(nameof(IsHomeButtonVisible)); } }

        public bool IsHomeButtonVisible => !IsBusy;

        public ICommand NavigateToHomeViewCommand => new Command(() => Messaging.Send(new ChangePageCommand(typeof(MainHomeView))));

        public string HereMapsAppId => CeriumConstants.MapsAppId;

        public string HereMapsAppCode => CeriumConstants.MapsAppCode;

        public string HereMapsPlacesAutoSuggestUrl => CeriumConstants.MapsAutoSugestionUrl;

        public string HereMapsLocationIn { get => _hereMapsLocationIn; set { _hereMapsLocationIn = value; RaisePropertyChanged(nameof(HereMapsLocationIn)); } }

        public bool ShouldShowConnectivityIssuesBar { get => _shouldShowConnectivityIssuesBar; set { _shouldShowConnectivityIssuesBar = value; RaisePropertyChanged(nameof(ShouldShowConnectivityIssuesBar)); } }

        public Color ConnectivityBarBackgroundColor => StylingResource.ComplementaryRed;

        public MapPin RequestAssistanceLocation { get => _requestAssistanceLocation; set { _requestAssistanceLocation = value; RaisePropertyChanged(nameof(RequestAssistanceLocation)); } }

        public MapPin RequestProviderLocation { get => _requestProviderLocation; set { _requestProviderLocation = value; RaisePropertyChanged(nameof(RequestProviderLocation)); } }

        public MapPin RequestCompletionLocation { get => _requestCompletionLocation; set { _requestCompletionLocation = value; RaisePropertyChanged(nameof(RequestCompletionLocation)); } }

        /// <summary>
        /// An open request can be cancelled; while there is one, it takes the place of the action
        /// items and of the pin that marks where assistance would be sent.
        /// </summary>
        public bool CanCancelActiveRequest => _activeRequest != null && _activeRequest.IsActive;

        public bool IsActionItemSelectionVisible => !CanCancelActiveRequest;

        public bool IsMapPinVisible => !CanCancelActiveRequest;

        public ImageSource MapPinImageSource => AssetResourceHelper.GetImageSource("MapPinImageSource.png");

        public ImageSource CancelIcon => AssetResourceHelper.GetImageSource("CancelIcon.png");

        public bool IsStatusBarExpand => !IsCancelConfirmationVisible;

        /// <summary>
        /// IsStatusBarExpand is the inverse of this flag, so the setter raises both names.
        /// </summary>
        public bool IsCancelConfirmationVisible
        {
            get => _isCancelConfirmationVisible;
            set
            {
                _isCancelConfirmationVisible = value;
                RaisePropertyChanged(nameof(IsCancelConfirmationVisible));
                RaisePropertyChanged(nameof(IsStatusBarExpand));
            }
        }

        public ICommand CancelRequestCommand => new Command(() => IsCancelConfirmationVisible = true);

        public ICommand CancelRequestDismissedCommand => new Command(() => IsCancelConfirmationVisible = false);

        public ICommand CancelRequestConfirmedCommand => new Command(async () =>
        {
            IsCancelConfirmationVisible = false;
            IsBusy = true;
            // ConfigureAwait(false) lets the lines after the await run on a thread-pool thread. A
            // failed response shows its UiMessage; a successful one changes nothing here.
            var response = await _requestManagementService.CancelRequest(_activeRequest.BrokerageId).ConfigureAwait(false);
            IsBusy = false;

            if (!response.IsSuccessful)
                UserNotificationHelper.ShowAlert("Cancel Request", response.UiMessage);
        });

        public bool IsCallButtonVisible => true;

        public ImageSource CallButtonIcon => AssetResourceHelper.GetImageSource("CallButtonIcon.png");

        /// <summary>
        /// Spaces are stripped before the number goes into the tel: URI, so "0800 123 456" becomes
        /// "tel:0800123456".
        /// </summary>
        public ICommand CallCommand => new Command(() => Device.OpenUri(new Uri("tel:" + CeriumAppBase.TenantConfig.CallCentreNumber.Replace(" ", string.Empty))));

        public void SetMapControl(MapControl mapControl)
        {
            _mapControl = mapControl;
        }

        /// <summary>
        /// A place picked in the search moves the map there.
        /// </summary>
        public void SetHerePlacesAutocompleteControlBindings(HerePlacesAutocompleteControl control)
        {
            // Each handler pairs the changed coordinate with the control's current value of the
            // other. A pick that changes both coordinates therefore moves the map once per change,
            // and the first move uses one new and one old value.
            control.RegisterActionsForLatitudeChange(latitude => MoveMapTo(latitude, control.Longitude));
            control.RegisterActionsForLongitudeChange(longitude => MoveMapTo(control.Latitude, longitude));
        }

        private void MoveMapTo(decimal latitude, decimal longitude)
        {
            // Does nothing until SetMapControl has supplied a control. The decimal coordinates are
            // cast to double and centred in a 50 m radius.
            _mapControl?.MoveToRegion(MapSpan.FromCenterAndRadius(new Position((double)latitude, (double)longitude), Distance.FromMeters(50)));
        }

        /// <summary>
        /// The map centre is where assistance would be sent: the search looks around it, and its
        /// address is looked up and shown.
        /// </summary>
        public async void UpdateLocation(Position position)
        {
            AssistanceLocation.Latitude = position.Latitude;
            AssistanceLocation.Longitude = position.Longitude;
            // Clearing the address first means a failed lookup leaves null rather than the
            // previous point's address.
            AssistanceLocation.Address = null;
            // The invariant culture keeps a dot as the decimal separator in any locale, so 51.5
            // and -0.12 give "51.5,-0.12".
            HereMapsLocationIn = position.Latitude.ToString(CultureInfo.InvariantCulture) + "," + position.Longitude.ToString(CultureInfo.InvariantCulture);

            // A failure to resolve the service or look up the address is logged and swallowed.
            // Because the method is async void, an exception that escaped here would not reach the
            // caller.
            try
            {
                var locationService = Container.Current.Resolve<ILocationService>();
                var address = await locationService.GetAddressAsync(new LocationDto { Latitude = position.Latitude, Longitude = position.Longitude }).ConfigureAwait(false);
                // A null address from the service leaves Address null.
                AssistanceLocation.Address = address?.ToInLineString();
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }

            // Raised once after the lookup, whether it succeeded or not, so the header shows the
            // new address or nothing.
            RaisePropertyChanged(nameof(HeaderSubTitleLabel));
        }

        public void ResetView()
        {
            IsCancelConfirmationVisible = false;
            // Re-reads the stored active request instead of keeping the one shown before.
            ShowRequest(_requestManagementService.GetActiveAssistanceRequest());
        }

        public void HandleMapCenterChangedEvent(MapCenterChangedEvent evt) => UpdateLocation(evt.Center);

        public void HandleRequestCreatedEvent(AssistanceRequestCreatedEvent evt) => ShowRequest(evt.Request);

        public void HandleRequestUpdatedEvent(RequestUpdatedEvent evt) => ShowRequest(evt.Request);

        /// <summary>
        /// The bar is shown on a polling failure and hidden on the first success after it; a
        /// connectivity change sets it from IsConnected. Whichever of these events comes last
        /// decides the bar.
        /// </summary>
        public void HandleRequestStatePollingFailureEvent(RequestStatePollingFailureEvent evt) => ShouldShowConnectivityIssuesBar = true;

        public void HandleRequestStatePollingFirstSuccessAfterFailureEvent(RequestStatePollingFirstSuccessAfterFailureEvent evt) => ShouldShowConnectivityIssuesBar = false;

        public void HandleConnectionStateChangedEvent(ConnectionStateChangedEvent evt)
        {
            ShouldShowConnectivityIssuesBar = !Container.Current.Resolve<IConnectivityService>().IsConnected;
        }

        /// <summary>
        /// The chosen service and vehicle go to the confirmation popup, for the point on the map.
        /// </summary>
        public void HandleActionItemDataCollectionCompletedEvent(ActionItemDataCollectionCompletedEvent evt)
        {
            // A copy is taken, so later map moves that update AssistanceLocation do not change the
            // location handed to the popup.
            var location = new AddressLocation
            {
                Latitude = AssistanceLocation.Latitude,
                Longitude = AssistanceLocation.Longitude,
                Address = AssistanceLocation.Address
            };

            Messaging.Send(new DisplayAssistanceConfirmationPopupViewCommand(evt.ActionItem, evt.SelectedVehicle, location));
        }

        /// <summary>
        /// An open request shows where help goes and where the provider is; once the provider has
        /// arrived, the completion alone; with none, no pins.
        /// </summary>
        private void ShowRequest(AssistanceRequest request)
        {
            _activeRequest = request;
            // With a null request, the null-conditional comparison gives false, so no completion
            // pin is made.
            var arrived = request?.RequestStateBase.State == RequestState.Arrived;

            // The assistance and provider pins follow CanCancelActiveRequest, which needs
            // IsActive, while the completion pin depends only on the Arrived state. An active
            // request in the Arrived state therefore sets all three.
            RequestAssistanceLocation = CanCancelActiveRequest ? Pin(request.AssistanceLocation, request.GetTitle()) : null;
            RequestProviderLocation = CanCancelActiveRequest ? Pin(request.ServiceProviderLocation, request.ServiceProviderName) : null;
            RequestCompletionLocation = arrived ? Pin(request.AssistanceLocation, request.GetTitle()) : null;

            // These properties read _activeRequest rather than a field with its own setter, so
            // each must be raised here for bindings to update.
            RaisePropertyChanged(nameof(CanCancelActiveRequest));
            RaisePropertyChanged(nameof(IsActionItemSelectionVisible));
            RaisePropertyChanged(nameof(IsMapPinVisible));
            RaisePropertyChanged(nameof(HeaderTitleLabel));
            RaisePropertyChanged(nameof(HeaderSubTitleLabel));
        }

        private static MapPin Pin(AddressLocation location, string label)
        {
            // A null location gives a null pin, so a request without a provider location shows no
            // provider pin.
            return location == null ? null : new MapPin { Position = new Position(location.Latitude, location.Longitude), Label = label };
        }
    }
}
