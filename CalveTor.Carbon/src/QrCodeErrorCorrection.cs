/*
 * QR Code error correction levels, lowest (L) to highest (H).
 */
namespace CalveTor.Carbon
{
    public enum QrCodeErrorCorrection
    {
        L = 1,
        M = 2,
        Q = 4,
        H = 8
    }
}
