namespace CalveTor.Nitrogen.Common.Contracts
{
	/// <summary>
	/// Downloads the text of a blob; the platform's web downloader implements it.
	/// </summary>
	public interface IWebDownloader : IWebDownloaderPlatformService
	{
	}
}
