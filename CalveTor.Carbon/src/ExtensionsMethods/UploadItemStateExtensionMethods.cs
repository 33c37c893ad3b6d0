/*
 * Treats Done and PendingUploadVerification as finished states; WorkflowPacket's progress counting
 * relies on this test.
 */
namespace CalveTor.Carbon.ExtensionsMethods
{
    public static class UploadItemStateExtensionMethods
    {
        public static bool IsPendingVerificationOrDone(
            this UploadItemState state)
        {
            return state == UploadItemState.Done
                   || state == UploadItemState.PendingUploadVerification;
        }
    }
}
