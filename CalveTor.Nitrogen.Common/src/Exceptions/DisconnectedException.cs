using System;

namespace CalveTor.Nitrogen.Common.Exceptions
{
    /// <summary>
    /// Thrown when work that needs the network finds the device disconnected.
    /// </summary>
    public class DisconnectedException : Exception
    {
    }
}
