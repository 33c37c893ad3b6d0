/*
 * Names the MessagingCenter channels; a sender and its subscriber must pass the same key, and each
 * value equals its constant's name.
 */
namespace CalveTor.Nitrogen.Camera
{
    public class MessageTypes
    {
        /// <summary>
        /// These are compile-time constants, so changing one requires every assembly that uses it
        /// to be rebuilt.
        /// </summary>
        public const string TakePicture = "TakePicture";
        public const string PictureTaken = "PictureTaken";
        public const string RequestFocus = "RequestFocus";
        public const string StartCamera = "StartCamera";
        public const string CancelCamera = "CancelCamera";
        public const string DeviceLayoutChanged = "DeviceLayoutChanged";
        public const string GiveFeedback = "GiveFeedback";
        public const string ClearFeedback = "ClearFeedback";
        public const string ChangeCustomCameraData = "ChangeCustomCameraData";
        public const string CameraError = "CameraError";
        public const string ChangeFlashMode = "ChangeFlashMode";
        public const string FlashModeChanged = "FlashModeChanged";
    }
}
