/*
 * Writes every log call to the console and, when an IPotassiumBatchLoggerClient is registered in
 * the container, queues it as a LogEntry with a new id, the UTC time and this logger's context.
 * The public methods only choose the log type and pass the message, exception and annotations to
 * Log. The bad-connection variants add a flag annotation first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Potassium.Data;
using CalveTor.Potassium.Data.Diagnostic;

namespace CalveTor.Nitrogen.Common.Diagnostic
{
    /// <summary>
    /// Writes log entries to the console and hands them to the registered Potassium batch logger,
    /// which uploads them.
    /// </summary>
    public static class Logger
    {
        private const string Context = "Mobile";

        /// <summary>
        /// Set while an entry is handed on, so that what the batch logger logs while it is made
        /// is not handed back to it.
        /// </summary>
        [ThreadStatic]
        private static bool _isQueueing;

        /// <summary>
        /// When set, the batch logger reports how its uploads went with NitrogenFeedbackEvent.
        /// </summary>
        public static bool SendFeedback { get; set; }

        public static void LogException(Exception ex, List<LoggerAnnotation> annotation = null)
        {
            Log(LogType.Exception, null, ex, annotation);
        }

        public static void LogException(string message, Exception ex = null, List<LoggerAnnotation> annotation = null)
        {
            Log(LogType.Exception, message, ex, annotation);
        }

        public static void LogUnhandledException(string errorCode, Exception ex)
        {
            // The error code is folded into the message text, for example "Unhandled exception,
            // error code E1" followed by the exception.
            Log(LogType.Exception, $"Unhandled exception, error code {errorCode}", ex, null);
        }

        public static void LogError(string message, List<LoggerAnnotation> annotation = null)
        {
            Log(LogType.Error, message, null, annotation);
        }

        public static void LogError(string message, Exception ex)
        {
            Log(LogType.Error, message, ex, null);
        }

        public static void LogWarning(string message, Exception ex = null, List<LoggerAnnotation> annotation = null)
        {
            Log(LogType.Warning, message, ex, annotation);
        }

        public static void LogWarning(string message, List<LoggerAnnotation> annotation)
        {
            Log(LogType.Warning, message, null, annotation);
        }

        public static void LogInfo(string message, List<LoggerAnnotation> annotation = null)
        {
            Log(LogType.Information, message, null, annotation);
        }

        public static void LogBadConnectionSuspectedWarning(string message, Exception ex, List<LoggerAnnotation> annotation)
        {
            Log(LogType.Warning, message, ex, WithBadConnectionSuspected(annotation));
        }

        public static void LogBadConnectionSuspectedException(Exception ex, string message, List<LoggerAnnotation> annotation)
        {
            Log(LogType.Exception, message, ex, WithBadConnectionSuspected(annotation));
        }

        /// <summary>
        /// Copies the caller's list, or starts an empty one when it is null, before adding the
        /// flag, so the caller's list is not changed.
        /// </summary>
        private static List<LoggerAnnotation> WithBadConnectionSuspected(List<LoggerAnnotation> annotation)
        {
            var annotations = new List<LoggerAnnotation>(annotation ?? new List<LoggerAnnotation>());
            annotations.Add(new LoggerAnnotation(LoggerAnnonations.HasBadConnectionSuspected, bool.TrueString));
            return annotations;
        }

        private static void Log(LogType logType, string message, Exception ex, List<LoggerAnnotation> annotation)
        {
            // With no exception, the text is the message alone, which may be null. With an
            // exception and an empty message, it is ex.ToString(). With both, it is the message, a
            // space, then the exception.
            var text = ex == null ? message : string.IsNullOrEmpty(message) ? ex.ToString() : $"{message} {ex}";
            // The console line is written before the re-entry check, so a nested call still shows
            // up on the console.
            Console.WriteLine($"[{logType}] {text}");

            // The flag is ThreadStatic, so it only guards calls on this thread; another thread
            // logging at the same moment still queues its entry.
            if (_isQueueing)
            {
                return;
            }

            try
            {
                _isQueueing = true;
                // Without a registered client, the entry reaches the console only. This return
                // still runs the finally block, which clears the flag.
                if (!Container.Current.IsRegistered<IPotassiumBatchLoggerClient>())
                {
                    return;
                }

                // Null annotations become an empty array rather than null, and each annotation is
                // converted to the Potassium type.
                Container.Current.Resolve<IPotassiumBatchLoggerClient>().AddEntry(new LogEntry
                {
                    Id = Guid.NewGuid(),
                    Context = Context,
                    TimeStamp = DateTime.UtcNow,
                    LogType = logType,
                    Message = text,
                    Annotations = annotation?.Select(a => a.GetPotassiumAnnotation()).ToArray() ?? new Annotation[0]
                });
            }
            catch (Exception logException)
            {
                // A failure in resolving or queueing is only printed here, so it is not passed to
                // the caller of the log method.
                Console.WriteLine($"[{LogType.Exception}] Could not queue log entry: {logException.Message}");
            }
            finally
            {
                // Cleared on every path, so the next call on this thread queues normally.
                _isQueueing = false;
            }
        }
    }
}
