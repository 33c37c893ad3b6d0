/*
 * Each value is a distinct single bit, so values combine with bitwise OR without overlap.
 */
namespace CalveTor.Carbon
{
    public enum VehicleIdentificationValue
    {
        LicensePlateNumber = 1,
        Vin = 2,
        LicensePlateNumberScanned = 4,
        LicensePlateNumberEntered = 8,
        VinScanned = 16,
        VinEntered = 32,
        LicenseDiskAvailable = 64,
        /// <summary>
        /// 256 is declared before 128, but the bits are still distinct.
        /// </summary>
        LicenseDiskScannedDetailsCorrect = 256,
        RawScanned = 128,
        Burnout = 512,
        Reference = 1024
    }

}
