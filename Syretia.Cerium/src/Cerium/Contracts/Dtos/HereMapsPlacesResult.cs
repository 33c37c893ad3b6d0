using System.Collections.Generic;

namespace Syretia.Cerium.Contracts.Dtos
{
    /// <summary>
    /// The reply of the HERE Places auto-suggest service.
    /// </summary>
    public class HereMapsPlacesResult
    {
        public List<HereMapsPlacesDto> Results { get; set; }

        /// <summary>
        /// One suggestion; Position holds latitude then longitude.
        /// </summary>
        public class HereMapsPlacesDto
        {
            public string Title { get; set; }

            public string Vicinity { get; set; }

            public List<decimal> Position { get; set; }
        }
    }
}
