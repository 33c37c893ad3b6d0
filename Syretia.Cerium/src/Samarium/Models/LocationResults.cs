using System.Collections.Generic;

namespace Syretia.Samarium.Models
{
    /// <summary>
    /// The reply of the maps search.
    /// </summary>
    public class LocationResults
    {
        public List<Location> results { get; set; }
    }
}
