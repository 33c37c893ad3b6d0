/*
 * Sealed provider-side view of a service request's state, with its service, request and
 * destination locations, its state and the stage dates. It mirrors the consumer response but has
 * no assigned-provider field. Only DateOfRequest is non-nullable, and later stages may be null.
 */
using CalveTor.Neon.Common.Enums;
using CalveTor.Neon.Common.Messages.Dtos;
using System;
namespace CalveTor.Neon.Common.Messages.Responses.Provider
{
    public sealed class ServiceRequestStateForProviderResponse : ServiceRequestResponse
    {
        public GuidKeyValueDto Service { get; set; }
        public LocationDto RequestLocation { get; set; }
        public LocationDto DestinationLocation { get; set; }

        public RequestState RequestState { get; set; }

        public DateTime DateOfRequest { get; set; }

        public DateTime? DateToPickUp { get; set; }

        public DateTime? DateAssigned { get; set; }

        public DateTime? DatePickedUp { get; set; }

        public DateTime? DateCompleted { get; set; }

        public ServiceRequestStateForProviderResponse()
        {
        }

        /// <summary>
        /// Dates are passed in the order dateAssigned, dateToPickUp, datePickedUp, dateCompleted,
        /// not in the property order. Because the first two share a type, a positional swap would
        /// still compile and store them in the wrong properties.
        /// </summary>
        public ServiceRequestStateForProviderResponse(Guid serviceRequestId,
            RequestState requestState, GuidKeyValueDto service, LocationDto requestLocation,
            LocationDto destinationLocation, DateTime dateOfRequest, DateTime? dateAssigned,
            DateTime? dateToPickUp, DateTime? datePickedUp, DateTime? dateCompleted, Guid correlationId)
            : base(serviceRequestId, correlationId)
        {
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
    }
}
