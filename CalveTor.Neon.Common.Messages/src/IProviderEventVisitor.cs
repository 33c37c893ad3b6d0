/*
 * Visitor with one void Visit overload per provider event type, so IProviderEvent.Accept can route
 * each event to its own handler without casts.
 */
using System;

using CalveTor.Neon.Common.Messages.Events.Provider;

namespace CalveTor.Neon.Common.Messages
{
	public interface IProviderEventVisitor
	{
		void Visit(ServiceRequestOfferedToProviderEvent @event);
		void Visit(ServiceRequestOfferToProviderRevokedEvent @event);
		void Visit(DeclinedServiceRequestEvent @event);

		/// <summary>
		/// Calls through this overload fail to compile, yet implementers must still provide it
		/// because it remains an interface member.
		/// </summary>
		[Obsolete("23/03/2017 - Server will send ServerAssignedServiceRequestEvent in place.", true)]
		void Visit(AcceptServiceRequestSucceededEvent @event);
		void Visit(AcceptServiceRequestFailedEvent @event);
		void Visit(ProviderArrivedAtServiceRequestEvent @event);
		void Visit(ProviderCompletedServiceRequestEvent @event);
		void Visit(ServerAssignedServiceRequestEvent @event);
		void Visit(ServerUnassignedServiceRequestEvent @event);
	}
}
