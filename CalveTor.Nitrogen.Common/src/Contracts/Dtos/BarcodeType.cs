/*
 * Bit-flag barcode kinds that combine, e.g. Pdf417 | QrCode is 3.
 */
using System;

namespace CalveTor.Nitrogen.Common.Contracts.Dtos
{
    [Flags]
    public enum BarcodeType
    {
        Other = 0,
        Pdf417 = 1,
        QrCode = 2,
        Code39 = 4,
        DataMatrix = 8
    }
}
