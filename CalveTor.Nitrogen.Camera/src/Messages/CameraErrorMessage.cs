using System;

namespace CalveTor.Nitrogen.Camera.Messages
{
    /// <summary>
    /// The sender sets the exception; nothing here requires it to be non-null.
    /// </summary>
    public class CameraErrorMessage
    {
        #region accessors

        /// <summary>
        /// Represents errors that occur during application execution.
        /// </summary>
        public Exception Exception { get; set; }

        #endregion
    }
}
