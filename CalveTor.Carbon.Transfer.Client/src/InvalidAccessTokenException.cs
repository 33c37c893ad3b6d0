/*
 * Exception with the three standard constructors, thrown by DownloadClient when a read SAS token
 * comes back null or empty.
 */
using System;

namespace CalveTor.Carbon.Transfer.Client
{
    public class InvalidAccessTokenException : Exception
    {
        public InvalidAccessTokenException()
        { }

        public InvalidAccessTokenException(string message)
            : base(message)
        { }

        public InvalidAccessTokenException(string message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
