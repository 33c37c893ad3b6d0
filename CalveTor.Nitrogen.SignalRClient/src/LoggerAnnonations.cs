/*
 * Holds constant strings for a hub-name log annotation key and a component value.
 */
namespace CalveTor.Nitrogen.SignalRClient
{
    internal static class LoggerAnnonations
    {
        internal const string HubName = "hub-name";
        internal const string SignalRComponentValue = "signalr";
    }
}
