/*
 * Scans a barcode of a given type asynchronously, and renders a QR code to bytes at a size and
 * error correction level.
 */
using System.Threading.Tasks;
using CalveTor.Nitrogen.Common.Contracts.Dtos;

namespace CalveTor.Nitrogen.Common.Contracts
{
	public interface IBarcodePlatformService
	{
		Task<BarcodeScanResult> ScanAsync(BarcodeType barcodeType);

		byte[] GenerateQrCode(int width, int height, string value, int errorCorrectionLevel);
	}
}
