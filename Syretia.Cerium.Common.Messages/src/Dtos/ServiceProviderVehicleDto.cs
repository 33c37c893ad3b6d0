/*
 * Describes a service provider's vehicle; Year is nullable, so an unknown year stays null rather
 * than zero.
 */
namespace Syretia.Cerium.Common.Messages.Dtos
{
    public class ServiceProviderVehicleDto
    {
        public string LicensePlate { get; set; }
        public string Vin { get; set; }
        public string Make { get; set; }
        public string Model { get; set; }
        public int? Year { get; set; }
        public string Color { get; set; }
    }
}
