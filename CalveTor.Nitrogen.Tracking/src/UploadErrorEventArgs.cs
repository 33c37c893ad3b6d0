/*
 * Event arguments that carry the exception from an upload attempt. It is set at construction and
 * read-only afterwards.
 */
using System;

namespace CalveTor.Nitrogen.Tracking
{
    public class UploadErrorEventArgs : EventArgs
    {
        public Exception Exception { get; private set; }

        public UploadErrorEventArgs(Exception ex)
        {
            this.Exception = ex;
        }
    }
}
