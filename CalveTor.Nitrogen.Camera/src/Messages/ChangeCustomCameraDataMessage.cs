/*
 * Wraps a CustomCameraData object so it can travel as a message.
 */
using CalveTor.Nitrogen.Camera.Dtos;

namespace CalveTor.Nitrogen.Camera.Messages
{
    public class ChangeCustomCameraDataMessage
    {
        #region accessors

        public CustomCameraData CustomCameraData { get; set; }

        #endregion
    }
}
