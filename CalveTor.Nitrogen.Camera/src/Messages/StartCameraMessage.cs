/*
 * Carries the CustomCameraData settings for the camera session being started.
 */
using CalveTor.Nitrogen.Camera.Dtos;

namespace CalveTor.Nitrogen.Camera.Messages
{
    public class StartCameraMessage
    {
        #region accessors

        public CustomCameraData CustomCameraData { get; set; }

        #endregion
    }
}
