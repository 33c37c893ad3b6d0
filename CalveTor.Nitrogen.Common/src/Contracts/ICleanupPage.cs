/*
 * A page that exposes one parameterless Cleanup method.
 */
namespace CalveTor.Nitrogen.Common.Contracts
{
	public interface ICleanupPage
	{
		void Cleanup();
	}
}
