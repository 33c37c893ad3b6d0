/*
 * Event data that wraps one exception, which is set only at construction because its setter is
 * private.
 */
using System;

namespace CalveTor.Carbon.Data
{
    public class InvalidAccessTokenEventArgs : EventArgs
    {
        public Exception Exception { get; private set; }

        public InvalidAccessTokenEventArgs(Exception ex)
        {
            Exception = ex;
        }
    }
}
