using System;

namespace AlleNia.Azure.Blob
{
    /// <summary>
    /// The permissions of a shared access signature or an access policy.
    /// </summary>
    [Flags]
    public enum Access
    {
        Read = 1,
        Write = 2,
        Delete = 4,
        List = 8
    }
}
