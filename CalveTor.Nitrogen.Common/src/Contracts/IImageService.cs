namespace CalveTor.Nitrogen.Common.Contracts
{
	/// <summary>
	/// Resizes images; the platform's image service implements it.
	/// </summary>
	public interface IImageService : IImagePlatformService
	{
	}
}
