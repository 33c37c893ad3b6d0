namespace CalveTor.Nitrogen.Common
{
    /// <summary>
    /// Whether the application runs in the background; the platform sets it as the application
    /// goes to and comes back from the background.
    /// </summary>
    public static class BackgroundProcessing
    {
        public static bool IsRunningInBackground { get; set; }
    }
}
