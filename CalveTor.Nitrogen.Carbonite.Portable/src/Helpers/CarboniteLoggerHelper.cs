/*
 * Supplies the base logging annotation that tags log entries with component "carbon".
 */
using System.Collections.Generic;
using CalveTor.Nitrogen.Common.Contracts.Dtos;

namespace CalveTor.Nitrogen.Carbonite.Portable.Helpers
{
    static class CarboniteLoggerHelper
    {
        /// <summary>
        /// Builds a new list on each call, so callers can add their own annotations without
        /// affecting other calls.
        /// </summary>
        internal static List<LoggerAnnotation> GetBaseCarboniteAnnotation()
        {
            return new List<LoggerAnnotation>
            {
                new LoggerAnnotation("component", "carbon")
            };
        }

    }
}
