/*
 * Lets a caught exception be logged as ex.LogException(). It forwards to Logger.LogException with
 * no message, so the logged text is the exception's ToString output.
 */
using System;
using System.Collections.Generic;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Diagnostic;

namespace CalveTor.Nitrogen.Common.ExtensionMethods
{
    public static class ExceptionExtensionMethods
    {
        public static void LogException(this Exception ex, List<LoggerAnnotation> annotation = null)
        {
            Logger.LogException(ex, annotation);
        }
    }
}
