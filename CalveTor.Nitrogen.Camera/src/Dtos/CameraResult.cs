using System;

namespace CalveTor.Nitrogen.Camera.Dtos
{
    /// <summary>
    /// This class represents the outcome of taking a new picture using the camera.
    /// </summary>
    /// <remarks>This can only mean either an error has occurred whilst attempting to capture
    /// an image via the camera, or the picture file path is missing
    /// </remarks>
    public class CameraResult
    {
#region accessors
        /// <summary>
        /// Represents errors that occur during application execution.
        /// </summary>
        /// <value>The exception.</value>
        public Exception Exception { get; set; }

        /// <summary>
        /// The path to the camera image to share.
        /// </summary>
        /// <value>The image path.</value>
        public string ImagePath { get; set; }

#endregion

#region constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="CameraResult" /> class.
        /// </summary>
        public CameraResult()
        {
        }
#endregion
    }
}
