// Stand-in for ZXing.Mobile.MobileBarcodeScanner and MobileBarcodeScanningOptions of the
// ZXing.Net.Mobile package. There is no camera here: what the camera sees is the image file (PNG,
// JPEG, BMP, ...) named in ZXING_MOBILE_SCAN_IMAGE, and ZXing.Net decodes it. With no image named,
// or nothing found in it, the scan ends as when the person cancels it (null).
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using StbImageSharp;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        public List<BarcodeFormat> PossibleFormats { get; set; }

        public bool? TryHarder { get; set; }
    }

    public class MobileBarcodeScanner
    {
        public const string ImageVariable = "ZXING_MOBILE_SCAN_IMAGE";

        /// <summary>The package keeps the application for its scanner activity; this one needs none.</summary>
        public static void Initialize(Android.App.Application app)
        {
        }

        public Task<Result> Scan(MobileBarcodeScanningOptions options)
        {
            string path = Environment.GetEnvironmentVariable(ImageVariable);
            if (string.IsNullOrEmpty(path))
                return Task.FromResult<Result>(null);

            return Task.Run(() =>
            {
                ImageResult image;
                using (Stream stream = File.OpenRead(path))
                    image = ImageResult.FromStream(stream, ColorComponents.RedGreenBlueAlpha);

                var reader = new BarcodeReaderGeneric();
                if (options?.PossibleFormats != null)
                    reader.Options.PossibleFormats = options.PossibleFormats;
                reader.Options.TryHarder = options?.TryHarder ?? false;
                return reader.Decode(new RGBLuminanceSource(image.Data, image.Width, image.Height, RGBLuminanceSource.BitmapFormat.RGBA32));
            });
        }
    }
}
