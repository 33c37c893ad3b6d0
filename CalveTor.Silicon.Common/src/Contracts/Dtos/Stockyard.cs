using System;
using System.Collections.Generic;

namespace CalveTor.Silicon.Common.Contracts.Dtos
{
    /// <summary>
    /// A stockyard that the user works for, with the Carbon packages of the workflows enabled there.
    /// </summary>
    public class Stockyard
    {
        public Guid NodeId { get; set; }

        public string DisplayName { get; set; }

        public bool IsSelected { get; set; }

        public List<Guid> CarbonPackageIds { get; set; } = new List<Guid>();

        public IEnumerable<Guid> GetAllCarbonPackageIds()
        {
            return CarbonPackageIds;
        }
    }
}
