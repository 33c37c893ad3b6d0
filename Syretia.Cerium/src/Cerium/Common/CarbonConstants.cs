/*
 * String keys for input parameters carried by user, device, service-request and vehicle-incident
 * data. Because these are const, their values are compiled into any calling assembly, so changing
 * one means rebuilding every consumer.
 */
namespace Syretia.Cerium.Common
{
    public static class CarbonConstants
    {
        public const string InputParameterCeriumUserProfileId = "CeriumUserProfileId";
        /// <summary>
        /// The key value is "UserLoginId", without the Cerium prefix that the constant name has.
        /// </summary>
        public const string InputParameterCeriumUserLoginId = "UserLoginId";
        public const string InputParameterPhysicalDevicePersonLinkId = "PhysicalDevicePersonLinkId";
        public const string InputParameterServiceRequestId = "ServiceRequestId";
        public const string InputParameterServiceDefinitionId = "ServiceDefinitionId";
        public const string InputParameterVehicleDescription = "VehicleDescription";
        public const string InputParameterVehicleLicensePlateNumber = "VehicleLicensePlateNumber";
        public const string InputParameterIncidentDate = "IncidentDate";
    }
}
