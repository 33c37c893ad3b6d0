/*
 * Lists the barcode formats QrCode, Pdf417 and Twod, each with an explicit numeric value.
 */
namespace CalveTor.Carbon
{
    public enum BarcodeFormat
    {
        QrCode = 2048,

        Pdf417 = 1024,

        Twod = 4096
    }
}
