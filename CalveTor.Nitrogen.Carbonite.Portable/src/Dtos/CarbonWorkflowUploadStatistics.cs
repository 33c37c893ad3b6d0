/*
 * Immutable set of four upload counters that is only filled in by its constructor.
 */
namespace CalveTor.Nitrogen.Carbonite.Portable.Dtos
{
    public class CarbonWorkflowUploadStatistics
    {
        public int PendingUploadCount { get; }

        public int ErrorUploadCount { get; }

        public int UploadedCount { get; }

        public int PendingUploadVerificationCount { get; }

        /// <summary>
        /// Parameter order (uploaded, pending, verification, error) differs from the order of the
        /// properties, so pass arguments by name or with care.
        /// </summary>
        public CarbonWorkflowUploadStatistics(int uploadedCount, int pendingUploadCount, int pendingUploadVerificationCount, int errorUploadCount)
        {
            PendingUploadCount = pendingUploadCount;
            ErrorUploadCount = errorUploadCount;
            PendingUploadVerificationCount = pendingUploadVerificationCount;
            UploadedCount = uploadedCount;
        }
    }
}
