/*
 * Bundles one camera session's settings: capture and save options seeded from their defaults, plus
 * flags, caption and feedback text.
 */
namespace CalveTor.Nitrogen.Camera.Dtos
{
    /// <summary>
    /// Custom camera data
    /// </summary>
    public class CustomCameraData
    {
        /// <summary>
        /// Each instance gets its own option objects, since both Default properties build new ones.
        /// </summary>
        public CustomCameraData()
        {
            CameraOptions = CalveTor.Nitrogen.Camera.Dtos.CameraOptions.Default;
            SaveOptions = CameraPhotoSaveOptions.Default;
        }

        /// <summary>
        /// Camera options
        /// </summary>
        public CameraOptions CameraOptions { get; set; }
        public CameraPhotoSaveOptions SaveOptions { get; set; }
        public bool UseCustomCamera { get; set; }
        public bool UseSmallPhotos { get; set; }
        public string Caption { get; set; }
        public string Feedback { get; set; }
    }
}
