using System.Collections.Generic;

namespace Syretia.Cerium.Contracts.Dtos
{
    /// <summary>
    /// The member's policy as Cerium last returned it.
    /// </summary>
    public class Policy
    {
        public string PolicyNumber { get; set; }

        public bool IsActive { get; set; }

        public List<EnabledService> EnabledServices { get; set; }

        public List<Vehicle> Vehicles { get; set; }
    }
}
