/*
 * Tracks whether the device has a connection by polling the platform service on a repeating timer
 * and caching the last answer, so messages go out only when it changes. The other properties and
 * reachability checks pass straight through to the platform service, resolved once at
 * construction.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Contracts.Messages.Events;
using CalveTor.Nitrogen.Common.Data;
using CalveTor.Nitrogen.Common.Helpers;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Common.Services
{
    /// <summary>
    /// The device's connection as the platform reports it, read again every
    /// ConnectivityBetweenAttemptsToReachWebInSeconds; a change of it is announced with
    /// ConnectionEstablishedEvent or ConnectionLostEvent, and ConnectionStateChangedEvent.
    /// </summary>
    public class ConnectivityService : IConnectivityService
    {
        private readonly IConnectivityPlatformService _platformService;
        private bool _isConnectionEnabled;

        public ConnectivityService()
        {
            _platformService = DependencyService.Get<IConnectivityPlatformService>();
            // Seeding the cache from the platform means no message is sent for the state at
            // start-up, only for later changes.
            _isConnectionEnabled = _platformService.HasConnectionEnabled;
            HeliumHostUrl = CalveTorInfrastructure.HeliumHostUrl;
            DeviceTimerHelper.StartTimerSafely(
                ApplicationInformation.Current.ApplicationSettings.ConnectivityBetweenAttemptsToReachWebInSeconds,
                () =>
                {
                    UpdateConnectionEnabled(_platformService.HasConnectionEnabled);
                    // True keeps the timer running; only an exception from the callback, which
                    // StartTimerSafely logs, stops it.
                    return true;
                });
        }

        /// <summary>
        /// The value from the last poll, which can lag the platform by up to one interval;
        /// HasConnectionEnabled asks the platform now.
        /// </summary>
        public bool IsConnected => _isConnectionEnabled;

        public string HeliumHostUrl { get; set; }

        public bool HasConnectionEnabled => _platformService.HasConnectionEnabled;

        public bool IsMetered => _platformService.IsMetered;

        public IEnumerable<ulong> Bandwidths => _platformService.Bandwidths;

        public IEnumerable<string> ConnectionTypes => _platformService.ConnectionTypes;

        public void UpdateConnectionEnabled(bool isConnectionEnabled)
        {
            if (_isConnectionEnabled == isConnectionEnabled)
            {
                return;
            }

            // Set before the messages go out, so a subscriber that reads IsConnected sees the new
            // state.
            _isConnectionEnabled = isConnectionEnabled;
            if (isConnectionEnabled)
            {
                Messaging.Send(new ConnectionEstablishedEvent());
            }
            else
            {
                Messaging.Send(new ConnectionLostEvent());
            }

            // Sent after the specific event on every change, in either direction.
            Messaging.Send(new ConnectionStateChangedEvent());
        }

        public ulong GetMaxBandwidthInBytesPerSecond()
        {
            // Null bandwidths give 0, and so does an empty list through DefaultIfEmpty; {1000,
            // 5000} gives 5000.
            return Bandwidths?.DefaultIfEmpty().Max() ?? 0;
        }

        public Task<bool> IsReachable(string url)
        {
            return _platformService.IsReachable(url);
        }

        public Task<bool> IsRemoteReachable(string url)
        {
            return _platformService.IsRemoteReachable(url);
        }
    }
}
