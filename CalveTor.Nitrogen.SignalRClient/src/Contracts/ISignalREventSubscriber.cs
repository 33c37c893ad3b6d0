/*
 * Contract for code that wires its event handlers onto a SignalRClient.
 */
namespace CalveTor.Nitrogen.SignalRClient.Contracts
{
	public interface ISignalREventSubscriber
	{
		void HookupEvents(SignalRClient signalRClient);
	}

}
