/*
 * Each move of the map point writes its coordinates into the one shared `AssistanceLocation` and
 * clears the old address. The view model then looks up the new point's address and sends it to the
 * address label on the UI thread. `ActiveRequest` asks the request service every time it is read.
 * `CancelActiveRequest` cancels that request by its brokerage id.
 */
using System;
using System.Threading.Tasks;
using Syretia.Cerium.Contracts;
using Syretia.Cerium.Contracts.Dtos;
using Syretia.Samarium.Messaging.Messages;
using Syretia.Samarium.Services;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.Location.Contracts;
using LocationDto = CalveTor.Nitrogen.Common.Location.Contracts.Dtos.Location;

namespace Syretia.Cerium.ViewModels
{
    /// <summary>
    /// The home screen: the point on the map where assistance would be sent, with its address,
    /// and the member's active request.
    /// </summary>
    public class HomeViewModel : CeriumViewModelBase
    {
        private readonly IRequestManagementService _requestManagementService;

        public HomeViewModel()
        {
            _requestManagementService = Container.Current.Resolve<IRequestManagementService>();
            MessagingService.Subscribe<MovedToLocationMessage>(this, HandleMovedToLocationMessage);
        }

        /// <summary>
        /// A single instance, changed in place on every move; any reader holding it sees the latest
        /// point.
        /// </summary>
        public AddressLocation AssistanceLocation { get; } = new AddressLocation();

        /// <summary>
        /// Not cached, so each read reflects the service's current active request.
        /// </summary>
        public AssistanceRequest ActiveRequest => _requestManagementService.GetActiveAssistanceRequest();

        public Task<Response> CancelActiveRequest()
        {
            // Reads `ActiveRequest` at call time, so an active request must exist then.
            return _requestManagementService.CancelRequest(ActiveRequest.BrokerageId);
        }

        /// <summary>
        /// The address of the new point is looked up and shown; without one the label is cleared.
        /// </summary>
        private async void HandleMovedToLocationMessage(MovedToLocationMessage message)
        {
            AssistanceLocation.Latitude = message.Position.Latitude;
            AssistanceLocation.Longitude = message.Position.Longitude;
            // Cleared first, so a failed lookup never leaves the previous point's address attached
            // to the new coordinates.
            AssistanceLocation.Address = null;

            try
            {
                var locationService = Container.Current.Resolve<ILocationService>();
                var address = await locationService.GetAddressAsync(new LocationDto { Latitude = message.Position.Latitude, Longitude = message.Position.Longitude }).ConfigureAwait(false);
                // A null result leaves the address null, which clears the label.
                AssistanceLocation.Address = address?.ToInLineString();
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }

            // Sent after both success and failure, on the UI thread, since the code after the
            // awaited lookup may run on another thread.
            MessagingService.SendOnUiThread(new UpdateAssistLocationAddressLabelMessage(AssistanceLocation.Address));
        }
    }
}
