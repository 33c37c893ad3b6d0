/*
 * Envelope that holds one provider event in one of several nullable slots, together with the
 * server persistence time and a sequence number. Event finds the filled slot and returns it as
 * IProviderEvent, so callers can dispatch it through the visitor Accept methods without checking
 * each property.
 */
using CalveTor.Neon.Common.Messages.Events.Provider;
using System;
using System.Linq;

namespace CalveTor.Neon.Common.Messages.Dtos
{
	public class ProviderMessagePayload
	{
        public DateTimeOffset DateServerPersisted { get; set; }

        public long SequenceNumber { get; set; }

		public ServiceRequestOfferedToProviderEvent ServiceRequestOfferedToProviderEvent { get; set; }

		public ServiceRequestOfferToProviderRevokedEvent ServiceRequestOfferToProviderRevokedEvent { get; set; }

		public DeclinedServiceRequestEvent DeclinedServiceRequestEvent { get; set; }

        [Obsolete("23/03/2017 - Server will send ServerAssignedServiceRequestEvent in place.", true)]
		public AcceptServiceRequestSucceededEvent AcceptServiceRequestSucceededEvent { get; set; }

		public AcceptServiceRequestFailedEvent AcceptServiceRequestFailedEvent { get; set; }

		public ProviderArrivedAtServiceRequestEvent ProviderArrivedAtServiceRequestEvent { get; set; }

		public ProviderCompletedServiceRequestEvent ProviderCompletedServiceRequestEvent { get; set; }
		
		public ServerAssignedServiceRequestEvent ServerAssignedServiceRequestEvent { get; set; }

		public ServerUnassignedServiceRequestEvent ServerUnassignedServiceRequestEvent { get; set; }
				
		/// <summary>
		/// A new array is built on each read. SingleOrDefault returns null when no slot is set and
		/// throws InvalidOperationException when two or more are set. The obsolete-as-error
		/// property is left out, since referencing it would not compile.
		/// </summary>
		public IProviderEvent Event => new IProviderEvent[]
		{
			ServiceRequestOfferedToProviderEvent,
			ServiceRequestOfferToProviderRevokedEvent,
			DeclinedServiceRequestEvent,			
			AcceptServiceRequestFailedEvent,
			ProviderArrivedAtServiceRequestEvent,
			ProviderCompletedServiceRequestEvent,
			ServerAssignedServiceRequestEvent,
			ServerUnassignedServiceRequestEvent,
		}.SingleOrDefault(e => e != null);
	}
}
