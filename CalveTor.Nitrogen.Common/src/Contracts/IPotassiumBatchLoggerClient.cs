/*
 * Accepts LogEntry objects, reports a count of pending entries and holds a settable diagnostic
 * batch URL.
 */
using CalveTor.Potassium.Data.Diagnostic;

namespace CalveTor.Nitrogen.Common.Contracts
{
	public interface IPotassiumBatchLoggerClient
	{
		void AddEntry(LogEntry logEntry);

		int PendingLogEntryCount { get; }

		string DiagnosticLogBatchUrl { get; set; }
	}
}
