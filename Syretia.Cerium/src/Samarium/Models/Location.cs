using System.Collections.Generic;

namespace Syretia.Samarium.Models
{
    /// <summary>
    /// A place suggested by the maps search; Position holds latitude then longitude.
    /// </summary>
    public class Location
    {
        public string Title { get; set; }

        public string Vicinity { get; set; }

        public List<double> Position { get; set; }

        public double Latitude => Position != null && Position.Count > 0 ? Position[0] : 0;

        public double Longitude => Position != null && Position.Count > 1 ? Position[1] : 0;
    }
}
