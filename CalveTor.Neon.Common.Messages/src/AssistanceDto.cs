/*
 * A data-contract bundle describing one tracking service request: its ids, three locations, state,
 * estimated distance, stage timestamps, customer and driver. DataContractSerializer writes only
 * the members marked DataMember, which here is every property.
 */
using System;
using System.Runtime.Serialization;
using CalveTor.Neon.Common.Enums;

namespace CalveTor.Neon.Common.Messages
{
	[DataContract]
	public sealed class AssistanceDto
	{
		#region Properties

		[DataMember]
		public Guid TrackingServiceRequestId { get; set; }

		[DataMember]
		public Guid TrackingCustomerAccountId { get; set; }

		[DataMember]
		public Guid ServiceProviderId { get; set; }

		[DataMember]
		public GuidKeyValueDto TrackingService { get; set; }

		[DataMember]
		public LocationDto PickUpLocation { get; set; }

		[DataMember]
		public LocationDto RequestLocation { get; set; }

		[DataMember]
		public LocationDto DestinationLocation { get; set; }

		[DataMember]
		public RequestState RequestState { get; set; }

		/// <summary>
		/// Nullable, so an unknown trip distance is sent as null rather than zero.
		/// </summary>
		[DataMember]
		public int? EstimatedTripDistanceKm { get; set; }

		[DataMember]
		public DateTime DateOfRequest { get; set; }

		/// <summary>
		/// The four stage dates are nullable, so stages not yet reached stay null, while
		/// DateOfRequest always holds a value.
		/// </summary>
		[DataMember]
		public DateTime? DateToPickUp { get; set; }

		[DataMember]
		public DateTime? DateAssigned { get; set; }

		[DataMember]
		public DateTime? DatePickedUp { get; set; }

		[DataMember]
		public DateTime? DateCompleted { get; set; }

		[DataMember]
		public CustomerDto Customer { get; set; }

		[DataMember]
		public DriverDto DriverDto { get; set; }

		#endregion
	}
}
