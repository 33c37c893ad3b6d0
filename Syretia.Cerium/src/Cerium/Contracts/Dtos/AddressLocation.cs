namespace Syretia.Cerium.Contracts.Dtos
{
    /// <summary>
    /// A point on the map and the address shown for it.
    /// </summary>
    public class AddressLocation
    {
        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public string Address { get; set; }
    }
}
