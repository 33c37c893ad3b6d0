/*
 * Bundles a policy's identifiers, active flag, holder, vehicles and enabled services for
 * GetPolicyInformationResponse. Vehicles and EnabledServices are IEnumerable and stay null when
 * left unset. The two obsolete per-category lists sit beside EnabledServices, and any code still
 * reading them gets Obsolete warnings from the compiler.
 */
using System.Collections.Generic;

namespace Syretia.Cerium.Common.Messages.Dtos
{
    public sealed class PolicyDto
    {
        public string PolicyId { get; set; }
        public string PolicyNumber { get; set; }

        public bool IsActive { get; set; }
        public PolicyHolderDto PolicyHolder { get; set; }
        public IEnumerable<PolicyVehicleDto> Vehicles { get; set; }
        public IEnumerable<EnabledServiceDto> EnabledServices { get; set; }

        [System.Obsolete("Jan 2018 - Replaced by single list of services EnabledServices")]
        public List<EnabledServiceDto> EnabledAccidentAssistServices { get; set; }

        [System.Obsolete("Jan 2018 - Replaced by single list of services EnabledServices")]
        public List<EnabledServiceDto> EnabledRoadsideAssistServices { get; set; }
    }
}
