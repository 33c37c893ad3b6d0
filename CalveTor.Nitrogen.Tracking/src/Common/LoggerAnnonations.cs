/*
 * Defines the constant component value "tracking" for log annotations.
 */
namespace CalveTor.Nitrogen.Tracking.Common
{
    internal static class LoggerAnnonations
    {
        internal const string TrackingComponentValue = "tracking";
    }
}
