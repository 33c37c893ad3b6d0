/*
 * One stock-take entry, which can hold a custom id, a parsed stock scan, a parsed disk and a typed
 * plate.
 */
using System;
using System.Text;

namespace CalveTor.Carbon.Data
{
    public class StockTakeItem
    {
        public string CustomId { get; set; }

        public StockItem ScannedStockId { get; set; }
        
        public VehicleLicenseDiskData ScannedLicenseDisk { get; set; }

        public string EnteredLicensePlate { get; set; }

        public DateTimeOffset DateCaptured { get; set; }

        public override string ToString()
        {
            var sb = new StringBuilder();
            if (!string.IsNullOrEmpty(CustomId))
            {
                sb.Append(CustomId);
                sb.Append(": ");
            }

            if (ScannedStockId != null)
            {
                sb.Append(ScannedStockId.StockId);
                sb.Append(" - ");
            }
            if (ScannedLicenseDisk != null)
            {
                sb.Append(ScannedLicenseDisk.LicensePlateNumber);
                sb.Append(" ");
            }
            if (!string.IsNullOrEmpty(EnteredLicensePlate))
            {
                sb.Append("(" + EnteredLicensePlate + ")");
            }

            // The present parts are joined in a fixed order with their separators and then
            // trimmed; e.g. CustomId "A1" with StockId "S9" gives "A1: S9 -".
            return sb.ToString().Trim();
        }
    }
}
