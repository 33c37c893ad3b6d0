/*
 * Asks for assistance for one profile under a brokerage: which service, which policy vehicle,
 * where, with free-text instructions and an optional scheduled date. The full constructor passes
 * the device and platform identifiers to CeriumRequest, which also generates the CorrelationId,
 * and then copies the remaining arguments.
 */
namespace Syretia.Cerium.Common.Messages.Requests
{
    using System;
    using Syretia.Cerium.Common.Messages.Dtos;

    public sealed class GetAssistanceRequest : CeriumRequest
    {
        public Guid CeriumProfileId { get; set; }
        public PolicyVehicleDto SelectedVehicle { get; set; }
        public Guid ServiceDefinitionId { get; set; }
        public LocationDto AssistanceLocation { get; set; }
        public string Instructions { get; set; }
        public Guid BrokerageId { get; set; }
        /// <summary>
        /// Null when no date is given, since the constructor's scheduledDate parameter defaults to
        /// null.
        /// </summary>
        public DateTime? ScheduledDate { get; set; }

        public GetAssistanceRequest(Guid ceriumProfileId, Guid brokerageId, Guid serviceDefinitionId, PolicyVehicleDto selectedVehicle, LocationDto assistanceLocation, string instructions, string platformDeviceId, Guid logicalDeviceId, string productPlatformId, DateTime? scheduledDate = null) :
            base(platformDeviceId, logicalDeviceId, productPlatformId)
        {
            CeriumProfileId = ceriumProfileId;
            SelectedVehicle = selectedVehicle;
            ServiceDefinitionId = serviceDefinitionId;
            AssistanceLocation = assistanceLocation;
            Instructions = instructions;
            BrokerageId = brokerageId;
            ScheduledDate = scheduledDate;
        }

        /// <summary>
        /// Leaves every property at its default, including a Guid.Empty CorrelationId and a null
        /// ScheduledDate.
        /// </summary>
        public GetAssistanceRequest()
        {
        }
    }
}
