using System;

namespace CalveTor.Aluminum.Sas
{
    /// <summary>
    /// The rights asked for on a blob store SAS; the name goes into the request's path.
    /// </summary>
    [Flags]
    public enum BlobStoreAccessRights
    {
        Read = 1,
        Write = 2,
        List = 4,
        ListWrite = List | Write
    }
}
