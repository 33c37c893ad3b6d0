using System;

namespace CalveTor.Aluminum.Sas
{
    /// <summary>
    /// The rights asked for on a service bus SAS; the name goes into the request's path.
    /// </summary>
    [Flags]
    public enum ServiceBusAccessRights
    {
    }
}
