/*
 * Builds hub method names for message types: a type that is or derives from Command, Event,
 * Request or Response maps to "Handle" plus its simple name, and any other type throws. The
 * generic overload only forwards typeof(T) to the Type overload.
 */
using System;
using System.Reflection;
using CalveTor.Neon.Common.Messages.Commands;
using CalveTor.Neon.Common.Messages.Events;
using CalveTor.Neon.Common.Messages.Requests;
using CalveTor.Neon.Common.Messages.Responses;

namespace CalveTor.Neon.Common.Helpers
{
	public static class InvokeNameHelper
	{
		public static string GetHubMethodName<T>()
		{
			return GetHubMethodName(typeof(T));
		}

		public static string GetHubMethodName(Type type)
		{
			TypeInfo commandInfo = typeof(Command).GetTypeInfo();
			TypeInfo eventInfo = typeof(Event).GetTypeInfo();
			TypeInfo requestInfo = typeof(Request).GetTypeInfo();
			TypeInfo responseInfo = typeof(Response).GetTypeInfo();
			TypeInfo info = type.GetTypeInfo();

			// IsAssignableFrom also accepts the four base types themselves, so Command yields
			// "HandleCommand".
			if (commandInfo.IsAssignableFrom(info) ||
				eventInfo.IsAssignableFrom(info) ||
				requestInfo.IsAssignableFrom(info) ||
				responseInfo.IsAssignableFrom(info))
			{
				// type.Name omits the namespace, so PingCommand gives "HandlePingCommand"
				// whichever namespace it lives in.
				return "Handle" + type.Name;
			}

			// Any other type, such as string, ends here.
			throw new InvalidOperationException(type.FullName + " is not a valid type to get an InvokeName for");
		}
	}
}
