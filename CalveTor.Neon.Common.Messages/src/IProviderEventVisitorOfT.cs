/*
 * Result-returning counterpart of IProviderEventVisitor: each Visit overload returns T, which
 * IProviderEvent.Accept<T> hands back to its caller.
 */
using System;

using CalveTor.Neon.Common.Messages.Events.Provider;

namespace CalveTor.Neon.Common.Messages
{
	public interface IProviderEventVisitor<T>
	{
		T Visit(ServiceRequestOfferedToProviderEvent @event);
		T Visit(ServiceRequestOfferToProviderRevokedEvent @event);
		T Visit(DeclinedServiceRequestEvent @event);

		/// <summary>
		/// Calls through this overload fail to compile, yet implementers must still provide it as
		/// an interface member.
		/// </summary>
		[Obsolete("23/03/2017 - Server will send ServerAssignedServiceRequestEvent in place.", true)]
		T Visit(AcceptServiceRequestSucceededEvent @event);
		T Visit(AcceptServiceRequestFailedEvent @event);
		T Visit(ProviderArrivedAtServiceRequestEvent @event);
		T Visit(ProviderCompletedServiceRequestEvent @event);
		T Visit(ServerAssignedServiceRequestEvent @event);
		T Visit(ServerUnassignedServiceRequestEvent @event);
	}
}
