using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using CalveTor.Nitrogen.Common.Contracts;

namespace CalveTor.Nitrogen.Droid.Services
{
    /// <summary>
    /// The device's network connections: those that are up, other than the loopback.
    /// </summary>
    public class ConnectivityPlatformService : IConnectivityPlatformService
    {
        private static readonly HttpClient Http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public bool HasConnectionEnabled => ActiveInterfaces().Any();

        public bool IsMetered => false;

        /// <summary>
        /// Whether the address answers at all, whatever its status code.
        /// </summary>
        public async Task<bool> IsReachable(string url)
        {
            try
            {
                using (await Http.GetAsync(url, HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false))
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        public Task<bool> IsRemoteReachable(string url)
        {
            return IsReachable(url);
        }

        /// <summary>
        /// The speeds of the connections, in bits per second.
        /// </summary>
        public IEnumerable<ulong> Bandwidths => ActiveInterfaces().Select(n => (ulong)Math.Max(0, n.Speed)).ToList();

        public IEnumerable<string> ConnectionTypes => ActiveInterfaces().Select(n => n.NetworkInterfaceType.ToString()).Distinct().ToList();

        private static IEnumerable<NetworkInterface> ActiveInterfaces()
        {
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
        }
    }
}
