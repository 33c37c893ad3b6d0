/*
 * Lists the hub connection kinds a configuration can select.
 */
namespace CalveTor.Nitrogen.SignalRClient.Contracts
{
	public enum SignalRHubConnection
	{
		Default,
		Provider,
		Consumer			

	}
}
