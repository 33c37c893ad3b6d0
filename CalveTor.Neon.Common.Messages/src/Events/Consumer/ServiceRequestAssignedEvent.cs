/*
 * Tells a consumer device which provider was assigned to its service request: the provider's
 * logical and string device ids, person id, acceptance location, name, photo URL and phone number.
 * It is marked obsolete as an error, so referencing it breaks the build.
 */
using System;
using CalveTor.Neon.Common.Messages.Dtos;
using Calvetor.Neon.Common.Messages.Dtos;

namespace CalveTor.Neon.Common.Messages.Events.Consumer
{
	[Obsolete("JAN 2018 - Moved from Neon to Cerium", true)]
	public sealed class ServiceRequestAssignedEvent : ServiceRequestEvent
	{
		public ServiceRequestAssignedEvent() { }

		/// <summary>
		/// Each parameter maps onto the property of the same name with no null checks; the request,
		/// device and correlation ids go to ServiceRequestEvent.
		/// </summary>
		public ServiceRequestAssignedEvent(
			System.Guid serviceRequestId,
			string deviceId,
			System.Guid providerLogicalDeviceId,
			string providerDeviceId,
			System.Guid providerPersonId,
			LocationDto acceptedAtLocation,
			string fullName,
			string photoUrl,
			string telephoneNumber,
			System.Guid correlationId) : base(serviceRequestId, deviceId, correlationId)
		{
			ProviderLogicalDeviceId = providerLogicalDeviceId;
			ProviderDeviceId = providerDeviceId;
			ProviderPersonId = providerPersonId;
			AcceptedAtLocation = acceptedAtLocation;
			FullName = fullName;
			PhotoUrl = photoUrl;
			TelephoneNumber = telephoneNumber;
		}

		public System.Guid ProviderLogicalDeviceId { get; set; }
		public string ProviderDeviceId { get; set; }
		public System.Guid ProviderPersonId { get; set; }
		public LocationDto AcceptedAtLocation { get; set; }
		public string FullName { get; set; }
		public string PhotoUrl { get; set; }
		public string TelephoneNumber { get; set; }
	}
}
