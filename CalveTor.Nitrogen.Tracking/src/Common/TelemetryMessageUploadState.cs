/*
 * Per-message upload status; numbering starts at 1, so zero names no member.
 */
namespace CalveTor.Nitrogen.Tracking.Common
{
    public enum TelemetryMessageUploadState
    {
        New = 1,
        Uploaded = 2,
        Failed = 3
    }
}
