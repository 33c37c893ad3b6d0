namespace CalveTor.Nitrogen.Common.Contracts.Messages.Events
{
    /// <summary>
    /// Sent once the device id is known.
    /// </summary>
    public class DeviceIdResolved
    {
    }
}
