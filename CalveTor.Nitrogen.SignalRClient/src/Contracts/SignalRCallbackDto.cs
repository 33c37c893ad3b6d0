/*
 * Pairs a hub method name and handler under an id used for later removal.
 */
using System;

namespace CalveTor.Nitrogen.SignalRClient.Contracts
{
	public class SignalRCallbackDto
	{
		public Guid Id { get; set; }
		public string MethodName { get; set; }
		public Action<object> Callback { get; set; }
	}
}
