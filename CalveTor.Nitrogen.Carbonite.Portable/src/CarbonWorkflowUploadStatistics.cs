/*
 * Plain data holder for per-state upload counts and upload timing figures. It has no logic, so
 * whatever code fills it decides how each count, time and age is worked out.
 */
using System;

namespace CalveTor.Nitrogen.	Carbonite.	Portable.	Dtos
{
	public class CarbonWorkflowUploadStatistics
	{
		public int CountInProgress { get; set; }
		public int CountPendingUpload { get; set; }
		public int CountAttemptingUpload { get; set; }
		public int CountUploadFailed { get; set; }
		public int CountPendingUploadVerification { get; set; }
		public int CountUploaded { get; set; }
		public DateTime MostRecentUploadTime { get; set; }
		public DateTime OldestUnsentWorkflowCaptureTime { get; set; }
		public TimeSpan OldestUnsentWorkflowCaptureTimeAge { get; set; }
	}
}
