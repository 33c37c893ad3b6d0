/*
 * Logger tuning values as integers. Back-off, delay and timeout are in seconds, entry lifetime is
 * in days, and there is also a batch size and a retry count.
 */
namespace CalveTor.Nitrogen.Common.Contracts
{
	public interface ILoggerSettings
	{
		int LoggerMinimumBackOffInSeconds { get; set; }

		int LoggerMaximumBackOffInSeconds { get; set; }

		int LoggerLogEntriesTimeToLiveInDays { get; set; }

		int LoggerMaxLogEntriesPerBatch { get; set; }

		int LoggerSendTimeoutRetryCount { get; set; }

		int LoggerNewDataDelayInSeconds { get; set; }

		int LoggerSendTimeoutInSeconds { get; set; }
	}
}
