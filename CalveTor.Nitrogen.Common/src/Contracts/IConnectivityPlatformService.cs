/*
 * Platform connectivity queries: whether a connection is enabled or metered, async reachability
 * checks for a URL, and lists of bandwidths and connection types.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CalveTor.Nitrogen.Common.Contracts
{
	public interface IConnectivityPlatformService
	{
		bool HasConnectionEnabled { get; }

		bool IsMetered { get; }

		Task<bool> IsReachable(string url);

		Task<bool> IsRemoteReachable(string url);

		IEnumerable<ulong> Bandwidths { get; }

		IEnumerable<string> ConnectionTypes { get; }
	}
}
