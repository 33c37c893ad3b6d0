/*
 * Holds a license disk scan as strings: the raw scan text next to separate fields for disk, plate,
 * registration, make, model, colour, VIN, engine number and expiry date, which is kept as text and
 * not parsed.
 */
using System;

namespace CalveTor.Neon.Common.Messages.Dtos
{
    public class ScannedVehicleLicenseDiskDto
    {      
        public String RawScan { get; set; }
        public String DiskNumber { get; set; }
        public String LicensePlateNumber { get; set; }
        public String VehicleRegistrationNumber { get; set; }
        public String Make { get; set; }
        public String Model { get; set; }
        public String Color { get; set; }
        public String Vin { get; set; }
        public String EngineNumber { get; set; }
        public String ExpiryDate { get; set; }        
    }
}
