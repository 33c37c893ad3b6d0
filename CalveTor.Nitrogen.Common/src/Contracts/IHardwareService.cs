namespace CalveTor.Nitrogen.Common.Contracts
{
	/// <summary>
	/// Tells the device's id and details; the platform's hardware service implements it.
	/// </summary>
	public interface IHardwareService : IHardwarePlatformService
	{
	}
}
