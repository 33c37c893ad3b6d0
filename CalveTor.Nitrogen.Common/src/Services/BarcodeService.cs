using System.Threading.Tasks;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Common.Services
{
    /// <summary>
    /// Also implements the platform interface so callers can use either contract; every call is
    /// passed straight to the platform implementation.
    /// </summary>
    public class BarcodeService : IBarcodeService, IBarcodePlatformService
    {
        private readonly IBarcodePlatformService _platformService;

        public BarcodeService()
        {
            // Resolved once at construction, so the platform implementation must be registered
            // with DependencyService before this service is created.
            _platformService = DependencyService.Get<IBarcodePlatformService>();
        }

        /// <summary>
        /// Scans the barcode and retrieves the result.
        /// </summary>
        /// <returns>Task for awaiting the barcode scan result.</returns>
        public Task<BarcodeScanResult> ScanAsync(BarcodeType barcodeType)
        {
            return _platformService.ScanAsync(barcodeType);
        }

        /// <summary>
        /// Generates a QR code image file binary data.
        /// </summary>
        /// <param name="width">Width.</param>
        /// <param name="height">Height.</param>
        /// <param name="value">Value.</param>
        /// <param name="errorCorrectionLevel">Error correction level.</param>
        /// <returns>Raw image buffer data</returns>
        public byte[] GenerateQrCode(int width, int height, string value, int errorCorrectionLevel)
        {
            return _platformService.GenerateQrCode(width, height, value, errorCorrectionLevel);
        }
    }
}
