/*
 * Holds the answers and values captured while identifying a vehicle. The nullable booleans stay
 * null until answered, and ToString writes a multi-line summary of them.
 */
using System.Collections.Generic;
using System.Text;

namespace CalveTor.Carbon.Data
{
    public sealed class VehicleIdentificationData
    {
        public bool? IsIdentificationPossible { get; set; }

        public bool? IsBurnout { get; set; }

        public bool? IsLicenseDiskAvailable { get; set; }

        public bool? IsLicenseDiskDetailCorrect { get; set; }

        public VehicleLicenseDiskData LicenseDisk { get; set; }

        public string EnteredLicensePlateNumber { get; set; }

        public string EnteredVin { get; set; }

        public KeyValuePair<string, string>? SelectedColor { get; set; }

        public KeyValuePair<string, string>? SelectedMake { get; set; }

        public KeyValuePair<string, string>? SelectedModel { get; set; }

        public string Reference { get; set; }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("Vehicle Identification:");
            // A null boolean interpolates as empty text, so an unanswered question prints as "
            // Burnout: ".
            sb.AppendLine($" Burnout: {IsBurnout}");
            sb.AppendLine($" License disk available: {IsLicenseDiskAvailable}");
            sb.AppendLine($" License disk correct: {IsLicenseDiskDetailCorrect}");
            // When LicenseDisk is null, ?. yields null and the line ends right after the label.
            sb.AppendLine(" Scanned License: " + LicenseDisk?.RawData);
            // The entered plate and VIN are printed only when the disk details were answered as
            // incorrect; a null or true answer skips both lines.
            if (IsLicenseDiskDetailCorrect != null)
            {
                if (!IsLicenseDiskDetailCorrect.Value)
                {
                    sb.AppendLine(" Entered License Plate: " + EnteredLicensePlateNumber);
                    sb.AppendLine(" Entered VIN: " + EnteredVin);
                }
            }
            sb.AppendLine(" Reference: " + Reference);
            return sb.ToString();
        }
    }
}
