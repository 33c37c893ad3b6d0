namespace CalveTor.Nitrogen.Common.Contracts.Dtos
{
    /// <summary>
    /// Every option is nullable so that null can mean "not set" and leave the choice to the
    /// scanner's own default.
    /// </summary>
    public class CameraOptions
    {
        public bool? AutoRotate { get; set; }

        public bool? TryInverted { get; set; }

        public bool? UseFrontCameraIfAvailable { get; set; }

        /// <summary>
        /// Returns a new instance on each call, so callers may change it without affecting others.
        /// </summary>
        public static CameraOptions Default => new CameraOptions();
    }
}
