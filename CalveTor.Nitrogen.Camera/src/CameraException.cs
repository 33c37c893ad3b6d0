using System;

namespace CalveTor.Nitrogen.Camera
{
    /// <summary>
    /// This exception is thrown whenever there was an error during camera operations.
    /// </summary>
    public class CameraException : Exception
    {
        #region constructors
        /// <param name="message">The error message that explains the reason for the exception.</param>
        public CameraException(string message)
            : base(message)
        { }

        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="exception">The exception that is the cause of the current exception.</param>
        public CameraException(string message, System.Exception exception)
            : base(message, exception)
        { }

        #endregion
    }
}
