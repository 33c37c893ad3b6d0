/*
 * Holds capture settings: shutter sound, flash mode and front-camera preference.
 */
namespace CalveTor.Nitrogen.Camera.Dtos
{
    public class CameraOptions
    {
        public bool PlayShutter { get; set; }
        public FlashMode FlashMode { get; set; }
        public bool UseFrontCameraIfAvailable { get; set; }

        /// <summary>
        /// Returns a new instance per read, so edits never leak between callers: rear camera, auto
        /// flash, shutter sound on.
        /// </summary>
        public static CameraOptions Default
        {
            get
            {
                return new CameraOptions
                {
                    UseFrontCameraIfAvailable = false,
                    FlashMode = FlashMode.Auto,
                    PlayShutter = true
                };
            }
        }
    }
}
