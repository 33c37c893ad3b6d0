/*
 * Holds a vehicle's damage records in a list and renders them as a multi-line text report.
 */
using System.Collections.Generic;
using System.Text;

namespace CalveTor.Carbon.Data
{
    /// <summary>
    /// The damage recorded on a vehicle, one record a section.
    /// </summary>
    public sealed class VehicleDamageData
    {
        public VehicleDamageData()
        {
            // The list starts empty, so ToString and callers can enumerate it before any damage is
            // added.
            Damages = new List<VehicleDamage>();
        }

        public List<VehicleDamage> Damages { get; set; }

        public override string ToString()
        {
            var sb = new StringBuilder();
            // This header comes first, then one line per record such as " Front: Dent scratch on
            // door". An empty list gives the header alone.
            sb.AppendLine("Vehicle Damage:");
            foreach (var damage in Damages)
            {
                sb.AppendLine($" {damage.Section}: {damage.Types} {damage.Notes}");
            }
            return sb.ToString();
        }
    }
}
