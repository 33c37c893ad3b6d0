/*
 * Contract for a tracking uploader: start it, read upload times and pending packets, and
 * re-evaluate uploading state once the last success exceeds a seconds limit.
 */
using System;

namespace CalveTor.Nitrogen.Tracking.Common.Contracts.Interfaces
{
    public interface ITrackingService
    {
        void StartUploader();
        bool AllowTrackingInBackground { get; set; }

        DateTime DateOfLastSuccesfulUpload { get; set; }
        DateTime DateOfLastUnsuccesfulUpload { get; set; }
        int PacketsPendingUploadCount { get; }
        void RequestMonitoringStats();
        void UpdateUploadingStateIfLastSuccessfulUploadNotRecent(int maxDurationBeforeConsideredNotUploadingInSeconds);
    }
}
