/*
 * Wraps the CameraResult holding an image path or an exception.
 */
using CalveTor.Nitrogen.Camera.Dtos;

namespace CalveTor.Nitrogen.Camera.Messages
{
    public class PictureTakenMessage
    {
        public CameraResult Result { get; set; }
    }
}
