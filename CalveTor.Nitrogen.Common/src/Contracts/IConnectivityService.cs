/*
 * Adds a connected flag, a connection-enabled update, a Helium host URL and maximum bandwidth in
 * bytes per second.
 */
namespace CalveTor.Nitrogen.Common.Contracts
{
	public interface IConnectivityService : IConnectivityPlatformService
	{
		void UpdateConnectionEnabled(bool isConnectionEnabled);

		bool IsConnected { get; }

		string HeliumHostUrl { get; set; }

		ulong GetMaxBandwidthInBytesPerSecond();
	}
}
