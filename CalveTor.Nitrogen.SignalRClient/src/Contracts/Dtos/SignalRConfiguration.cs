/*
 * Carries the settings a SignalR client connection is built from: hub URL, reconnect back-off
 * bounds in seconds, keep-alive time, the subscriber that hooks up events, the hub kind and an
 * optional connection-state callback. The constructor sets only subscriber, hub kind and URL; the
 * rest keep their defaults unless set directly.
 */
using System;
using Microsoft.AspNet.SignalR.Client;
using CalveTor.Nitrogen.SignalRClient.Contracts;

namespace CalveTor.Nitrogen.SignalRClient.Contracts.Dtos
{
	public class SignalRConfiguration
	{
		public string HubConnectionUrl { get; set; }

		public int MinimumReconnectBackOffInSeconds = 10;

		public int MaximumReconnectBackOffInSeconds = 300;

		public int KeepAliveTimeInSeconds = -1;

        public ISignalREventSubscriber EventSubscriber;

        public SignalRHubConnection ConnectionHubType;

        public Action<ConnectionState> HubConnectionStateChangedCallback;

        public SignalRConfiguration(ISignalREventSubscriber eventSubscriber, SignalRHubConnection connectionHubType, string signalRHubConnectionUrl)
        {
            EventSubscriber = eventSubscriber;
            ConnectionHubType = connectionHubType;
            HubConnectionUrl = signalRHubConnectionUrl;
        }
	}
}
