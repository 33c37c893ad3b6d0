/*
 * An exception that carries only a message, for a request that failed.
 */
using System;

namespace CalveTor.Aluminum.Messaging.Mobile.Client
{
    public class RequestFailedException : Exception
    {
        public RequestFailedException(string message) : base(message)
        {
        }
    }
}
