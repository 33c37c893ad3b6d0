/*
 * Event data that wraps one exception and is set only at construction.
 */
using System;

namespace CalveTor.Carbon.Data
{
    public class WorkflowInstanceUploadErrorEventArgs : EventArgs
    {
        public Exception Exception { get; private set; }

        public WorkflowInstanceUploadErrorEventArgs(Exception ex)
        {
            Exception = ex;
        }
    }
}
