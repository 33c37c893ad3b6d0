/*
 * Describes one insured vehicle on a policy: its key, plate, VIN, description and cover type, plus
 * which services apply to it. GetAssistanceRequest sends one of these back as SelectedVehicle. The
 * three obsolete service lists still exist beside EnabledServiceDefinitionIds, and any use of them
 * raises Obsolete warnings.
 */
using System;
using System.Collections.Generic;

namespace Syretia.Cerium.Common.Messages.Dtos
{
    public class PolicyVehicleDto
    {
        public string Key { get; set; }
        public string LicensePlateNumber { get; set; }
        public string Vin { get; set; }
        public string Description { get; set; }
        public string CoverType { get; set; }

        [System.Obsolete("Jan 2018 - Replaced by single list of enabled service ids called EnabledServiceDefinitionIds")]
        public IEnumerable<EnabledServiceDto> EnabledServices { get; set; }

        [System.Obsolete("Jan 2018 - Replaced by single list of enabled service ids called EnabledServiceDefinitionIds")]
        public List<EnabledServiceDto> EnabledAccidentAssistServices { get; set; }

        [System.Obsolete("Jan 2018 - Replaced by single list of enabled service ids called EnabledServiceDefinitionIds")]
        public List<EnabledServiceDto> EnabledRoadsideAssistServices { get; set; }

        /// <summary>
        /// Unlike the obsolete lists, this holds only service definition Guids rather than full
        /// EnabledServiceDto objects, and stays null when unset.
        /// </summary>
        public IEnumerable<Guid> EnabledServiceDefinitionIds { get; set; }
    }
}
