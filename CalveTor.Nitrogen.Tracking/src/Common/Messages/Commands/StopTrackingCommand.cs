namespace CalveTor.Nitrogen.Tracking.Common.Messages.Commands
{
    /// <summary> Stop tracking command.</summary>
    public class StopTrackingCommand
    {
    }
}
