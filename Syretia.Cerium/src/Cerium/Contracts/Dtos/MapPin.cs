using Xamarin.Forms.Maps;

namespace Syretia.Cerium.Contracts.Dtos
{
    /// <summary>
    /// A marked point on the request map.
    /// </summary>
    public class MapPin
    {
        public Position Position { get; set; }

        public string Label { get; set; }
    }
}
