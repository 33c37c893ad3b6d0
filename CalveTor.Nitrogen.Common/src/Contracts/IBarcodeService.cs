namespace CalveTor.Nitrogen.Common.Contracts
{
	/// <summary>
	/// Scans and makes barcodes.
	/// </summary>
	public interface IBarcodeService : IBarcodePlatformService
	{
	}
}
