/*
 * Holds three map pins derived from an assistance request. The pins are built at construction from
 * the active request, and rebuilt whenever a request is created or updated. Each pin property
 * raises a change notification so the bound map redraws. A missing request or location yields a
 * null pin.
 */
using Syretia.Cerium.Common;
using Syretia.Cerium.Contracts;
using Syretia.Cerium.Contracts.Dtos;
using Syretia.Cerium.Contracts.Messages.Events;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Helpers;
using GalaSoft.MvvmLight;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace Syretia.Cerium.ViewModels
{
    /// <summary>
    /// The home map's pins: where assistance was asked for, where the provider is, and where the
    /// service was completed.
    /// </summary>
    public class HomeViewMapModel : ViewModelBase
    {
        private MapPin _assistanceLocation;
        private MapPin _providerLocation;
        private MapPin _completionLocation;

        public HomeViewMapModel()
        {
            // Both events carry the request, and each one recomputes all three pins, so a pin that
            // no longer applies is cleared.
            Messaging.Subscribe<AssistanceRequestCreatedEvent>(this, e => ShowRequest(e.Request));
            Messaging.Subscribe<RequestUpdatedEvent>(this, e => ShowRequest(e.Request));
            ShowRequest(Container.Current.Resolve<IRequestManagementService>().GetActiveAssistanceRequest());
        }

        public bool ShowMap => true;

        public ImageSource MapPinImageSource => AssetResourceHelper.GetImageSource("MapPinImageSource.png");

        public MapPin AssistanceLocation { get => _assistanceLocation; set { _assistanceLocation = value; RaisePropertyChanged(nameof(AssistanceLocation)); } }

        public MapPin ProviderLocation { get => _providerLocation; set { _providerLocation = value; RaisePropertyChanged(nameof(ProviderLocation)); } }

        public MapPin CompletionLocation { get => _completionLocation; set { _completionLocation = value; RaisePropertyChanged(nameof(CompletionLocation)); } }

        /// <summary>
        /// An open request shows where help goes and where the provider is; once the provider has
        /// arrived, the completion alone; with none, no pins.
        /// </summary>
        private void ShowRequest(AssistanceRequest request)
        {
            // With no request, arrived is false. Otherwise it is true only in the Arrived state.
            var arrived = request?.RequestStateBase.State == RequestState.Arrived;
            // Open requires a request that reports IsActive.
            var open = request != null && request.IsActive;

            AssistanceLocation = open ? Pin(request.AssistanceLocation, request.GetTitle()) : null;
            ProviderLocation = open ? Pin(request.ServiceProviderLocation, request.ServiceProviderName) : null;
            // The completion pin depends only on Arrived, not on IsActive. Example: an active
            // request in the Arrived state shows all three pins, while an inactive one in that
            // state shows only this pin.
            CompletionLocation = arrived ? Pin(request.AssistanceLocation, request.GetTitle()) : null;
        }

        private static MapPin Pin(AddressLocation location, string label)
        {
            // The latitude and longitude go into a Xamarin.Forms.Maps Position. A null location
            // gives a null pin, which removes that pin from the map.
            return location == null ? null : new MapPin { Position = new Position(location.Latitude, location.Longitude), Label = label };
        }
    }
}
