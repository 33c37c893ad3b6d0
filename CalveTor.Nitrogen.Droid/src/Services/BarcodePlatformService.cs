/*
 * Bridges the app's BarcodeType flags and ZXing in both directions. ScanAsync turns the requested
 * flags into a format list with ToFormats, runs the mobile scanner, and maps the format it found
 * back with ToBarcodeType. GenerateQrCode stands apart: it maps a numeric error correction level,
 * has ZXing render raw pixels, and encodes them as PNG bytes with StbImageWriteSharp. The class
 * keeps no state between calls.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using StbImageWriteSharp;
using ZXing;
using ZXing.Mobile;
using ZXing.QrCode;
using ZXing.QrCode.Internal;

namespace CalveTor.Nitrogen.Droid.Services
{
    /// <summary>
    /// Scans a barcode with the camera's scanner, and draws QR codes as PNG images.
    /// </summary>
    public class BarcodePlatformService : IBarcodePlatformService
    {
        /// <summary>
        /// Looks for the types asked for (Other: any type); null when the scan is cancelled.
        /// </summary>
        public async Task<BarcodeScanResult> ScanAsync(BarcodeType barcodeType)
        {
            // TryHarder asks the decoder to spend more effort on each frame. PossibleFormats may
            // be null; see ToFormats for when.
            var options = new MobileBarcodeScanningOptions
            {
                PossibleFormats = ToFormats(barcodeType),
                TryHarder = true
            };

            // ConfigureAwait(false) lets the rest of the method run on any thread, which is fine
            // because the result built afterwards touches no UI.
            var result = await new MobileBarcodeScanner().Scan(options).ConfigureAwait(false);
            if (result == null)
            {
                return null;
            }

            // The type reported is the one actually read, which can differ from the request. For
            // example, an EAN-13 code read during a scan for Other comes back as Other.
            return new BarcodeScanResult(ToBarcodeType(result.BarcodeFormat), result.Text);
        }

        /// <summary>
        /// The error correction level is that of the workflow's QR code (1 L, 2 M, 4 Q, 8 H).
        /// </summary>
        public byte[] GenerateQrCode(int width, int height, string value, int errorCorrectionLevel)
        {
            var options = new QrCodeEncodingOptions { Width = width, Height = height };
            // Only 1, 2, 4 and 8 set a level. Any other value, such as 0 or 3, leaves
            // ErrorCorrection unset, so ZXing's own default applies.
            switch (errorCorrectionLevel)
            {
                case 1:
                    options.ErrorCorrection = ErrorCorrectionLevel.L;
                    break;
                case 2:
                    options.ErrorCorrection = ErrorCorrectionLevel.M;
                    break;
                case 4:
                    options.ErrorCorrection = ErrorCorrectionLevel.Q;
                    break;
                case 8:
                    options.ErrorCorrection = ErrorCorrectionLevel.H;
                    break;
            }

            // Write renders the value into four bytes per pixel. The PNG below uses the result's
            // own Width and Height rather than the arguments.
            var pixelData = new BarcodeWriterPixelData { Format = BarcodeFormat.QR_CODE, Options = options }.Write(value);

            // The pixels come as blue, green, red, alpha; black and white read the same either way.
            using (var png = new MemoryStream())
            {
                // RedGreenBlueAlpha tells the writer that each pixel has four bytes, which matches
                // the layout of Pixels. ToArray copies the encoded PNG out before the stream is
                // disposed.
                new ImageWriter().WritePng(pixelData.Pixels, pixelData.Width, pixelData.Height, ColorComponents.RedGreenBlueAlpha, png);
                return png.ToArray();
            }
        }

        /// <summary>
        /// Builds the list in a fixed order (PDF417, QR, Code 39, Data Matrix) from each flag that
        /// is set; for example, QrCode | Code39 gives [QR_CODE, CODE_39]. When none of the four
        /// flags is set, it returns null instead of an empty list, so the scanner gets no format
        /// restriction.
        /// </summary>
        private static List<BarcodeFormat> ToFormats(BarcodeType barcodeType)
        {
            var formats = new List<BarcodeFormat>();
            if (barcodeType.HasFlag(BarcodeType.Pdf417))
            {
                formats.Add(BarcodeFormat.PDF_417);
            }

            if (barcodeType.HasFlag(BarcodeType.QrCode))
            {
                formats.Add(BarcodeFormat.QR_CODE);
            }

            if (barcodeType.HasFlag(BarcodeType.Code39))
            {
                formats.Add(BarcodeFormat.CODE_39);
            }

            if (barcodeType.HasFlag(BarcodeType.DataMatrix))
            {
                formats.Add(BarcodeFormat.DATA_MATRIX);
            }

            return formats.Count == 0 ? null : formats;
        }

        /// <summary>
        /// Reverses ToFormats for the four supported formats. Every other format the scanner can
        /// return maps to Other.
        /// </summary>
        private static BarcodeType ToBarcodeType(BarcodeFormat format)
        {
            switch (format)
            {
                case BarcodeFormat.PDF_417:
                    return BarcodeType.Pdf417;
                case BarcodeFormat.QR_CODE:
                    return BarcodeType.QrCode;
                case BarcodeFormat.CODE_39:
                    return BarcodeType.Code39;
                case BarcodeFormat.DATA_MATRIX:
                    return BarcodeType.DataMatrix;
                default:
                    return BarcodeType.Other;
            }
        }
    }
}
