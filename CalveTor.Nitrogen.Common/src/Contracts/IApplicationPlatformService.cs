/*
 * Platform calls that read the app version number and open a store URL, returning a bool.
 */
namespace CalveTor.Nitrogen.Common.Contracts
{
	public interface IApplicationPlatformService
	{
		string GetVersionNumber();

		bool OpenStorefront(string storeUrl);
	}
}
