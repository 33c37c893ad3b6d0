/*
 * Plain vehicle description with plate, make, model and colour; ServerAssignedServiceRequestEvent
 * sends it to providers.
 */
namespace CalveTor.Neon.Common.Messages.Dtos
{
    public class VehicleInformation
    {
        public string LicensePlateNumber { get; set; }
        public string Make { get; set; }
        public string Model { get; set; }
        public string Color { get; set; }
    }
}
