/*
 * Upload progress states; Pending is zero, so it is the default.
 */
namespace CalveTor.Carbon
{
    public enum UploadItemState
    {
        Pending,
        InProgress,
        Done,
        Failed,
        PendingUploadVerification
    }
}
