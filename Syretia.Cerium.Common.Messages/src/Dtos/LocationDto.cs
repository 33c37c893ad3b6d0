/*
 * Holds a single point as longitude and latitude doubles; no range is checked here.
 */
namespace Syretia.Cerium.Common.Messages.Dtos
{
    public sealed class LocationDto
    {
        public double Longitude { get; set; }
        public double Latitude { get; set; }
    }
}
