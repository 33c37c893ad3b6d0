namespace CalveTor.Nitrogen.Tracking.Common.Messages.Commands
{
    /// <summary> Start tracking command.</summary>
    public class StartTrackingCommand
    {
    }
}
