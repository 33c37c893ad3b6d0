/*
 * Overall uploading status; NotSet is zero, so an uninitialised value reads as NotSet.
 */
namespace CalveTor.Nitrogen.Tracking.Common
{
    public enum TelemetryUploadingState
    {
        NotSet = 0,
        NotTracking = 1,
        NotUploading = 2,
        UploadingSuccessful = 3,
        UploadingUnsuccessful = 4,
        InvalidLocation = 5,
        InvalidPacket = 6,
    }
}
