/*
 * Sealed consumer-side snapshot of a service request: its state, service, request and destination
 * locations, the assigned provider and a date for each stage. DateOfRequest is always present,
 * while the other dates are nullable so that stages not yet reached can be null. Its Obsolete
 * error flag blocks source references.
 */
using System;
using CalveTor.Neon.Common.Enums;
using CalveTor.Neon.Common.Messages.Dtos;

namespace CalveTor.Neon.Common.Messages.Responses.Consumer
{
    [Obsolete("JAN 2018 - Moved from Neon to Cerium", true)]
    public sealed class ServiceRequestStateForConsumerResponse : ServiceRequestResponse
    {
        public ServiceRequestStateForConsumerResponse()
        {
        }

        /// <summary>
        /// Positional callers must pass the dates in the order dateAssigned, dateToPickUp,
        /// datePickedUp, dateCompleted. This differs from the property order, where DateToPickUp
        /// comes first. Both are DateTime?, so swapping them still compiles but stores each time in
        /// the other's property.
        /// </summary>
        public ServiceRequestStateForConsumerResponse(Guid serviceRequestId, RequestState requestState, GuidKeyValueDto service, ProviderDto assignedToProvider, LocationDto requestLocation, LocationDto destinationLocation, DateTime dateOfRequest, DateTime? dateAssigned, DateTime? dateToPickUp, DateTime? datePickedUp, DateTime? dateCompleted, Guid correlationId)
            : base(serviceRequestId, correlationId)
        {
            AssignedToProvider = assignedToProvider;
            Service = service;
            RequestLocation = requestLocation;
            DestinationLocation = destinationLocation;
            RequestState = requestState;
            DateOfRequest = dateOfRequest;
            DateAssigned = dateAssigned;
            DateToPickUp = dateToPickUp;
            DatePickedUp = datePickedUp;
            DateCompleted = dateCompleted;
        }
        public GuidKeyValueDto Service { get; set; }
        public LocationDto RequestLocation { get; set; }
        public LocationDto DestinationLocation { get; set; }

        public RequestState RequestState { get; set; }

        public DateTime DateOfRequest { get; set; }

        public DateTime? DateToPickUp { get; set; }

        public DateTime? DateAssigned { get; set; }

        public DateTime? DatePickedUp { get; set; }

        public DateTime? DateCompleted { get; set; }
        public ProviderDto AssignedToProvider { get; set; }
    }
}
