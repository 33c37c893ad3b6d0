/*
 * Upload states. The default is Pending, and the values run Pending 0, Complete 1, InProgress 2,
 * Failed 3.
 */
namespace Syretia.Samarium
{
    public enum UploadState
    {
        Pending,
        Complete,
        InProgress,
        Failed
    }
}
