/*
 * Describes the provider assigned to an assistance request: device and person Guids, names, photo
 * URL, contact number, location and vehicle, with LocationDto and ServiceProviderVehicleDto nested
 * inside.
 */
namespace Syretia.Cerium.Common.Messages.Dtos
{
    public sealed class ServiceProviderDto
    {
        public System.Guid LogicalDeviceId { get; set; }
        public System.Guid PersonId { get; set; }
        public string Firstname { get; set; }
        public string Surname { get; set; }
        public string KnownAs { get; set; }
        public string PhotoUrl { get; set; }
        public string ContactNumber { get; set; }
        public LocationDto Location { get; set; }
        public ServiceProviderVehicleDto ServiceProviderVehicle { get; set; }
    }
}
