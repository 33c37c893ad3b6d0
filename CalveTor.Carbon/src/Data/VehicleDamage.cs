/*
 * Records one damage finding: a section, flagged damage types, notes, and an image list that
 * starts empty rather than null.
 */
using System.Collections.Generic;

namespace CalveTor.Carbon.Data
{
    public sealed class VehicleDamage
    {
        public VehicleDamage()
        {
            Images = new List<ImageData>();
        }

        public VehicleDamageSection Section { get; set; }

        public DamageType Types { get; set; }

        public string Notes { get; set; }

        public List<ImageData> Images { get; set; }
    }
}
