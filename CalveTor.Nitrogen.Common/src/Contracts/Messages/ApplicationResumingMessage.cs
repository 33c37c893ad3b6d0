namespace CalveTor.Nitrogen.Common.Contracts.Messages
{
    /// <summary>
    /// Tells that the application is coming back to the foreground.
    /// </summary>
    public class ApplicationResumingMessage
    {
    }
}
