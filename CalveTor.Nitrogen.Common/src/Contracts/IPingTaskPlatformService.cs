/*
 * Platform service that accepts a message string through Send.
 */
namespace CalveTor.Nitrogen.Common.Contracts
{
	public interface IPingTaskPlatformService
	{
		void Send(string message);
	}
}
