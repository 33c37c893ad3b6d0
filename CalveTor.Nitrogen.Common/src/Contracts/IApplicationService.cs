namespace CalveTor.Nitrogen.Common.Contracts
{
	/// <summary>
	/// The application's version and store page.
	/// </summary>
	public interface IApplicationService : IApplicationPlatformService
	{
	}
}
