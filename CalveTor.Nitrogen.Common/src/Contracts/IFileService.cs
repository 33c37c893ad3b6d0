namespace CalveTor.Nitrogen.Common.Contracts
{
	/// <summary>
	/// Reads and writes the application's files; the platform's file service implements it.
	/// </summary>
	public interface IFileService : IFilePlatformService
	{
	}
}
