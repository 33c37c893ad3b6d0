using System;

namespace AlleNia.Azure.Blob
{
    /// <summary>
    /// An error that the blob service returned, with its code.
    /// </summary>
    public class AzureException : Exception
    {
        public AzureException(string code, string message) : base(message)
        {
            Code = code;
        }

        public string Code { get; }
    }
}
