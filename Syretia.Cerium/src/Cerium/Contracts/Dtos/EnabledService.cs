using System;
using System.Collections.Generic;

namespace Syretia.Cerium.Contracts.Dtos
{
    /// <summary>
    /// A service the policy enables. ServiceGroupings holds the captions of the action items the
    /// service is listed under.
    /// </summary>
    public class EnabledService
    {
        public string DisplayName { get; set; }

        public List<string> ServiceGroupings { get; set; }

        public bool RequiresDestinationSelection { get; set; }

        public bool RequiresVehicleSelection { get; set; }

        public Guid ServiceDefinitionId { get; set; }
    }
}
